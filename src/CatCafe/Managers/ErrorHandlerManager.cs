using System;
using CatCafe.Enums;
using CatCafe.UI;
using CatCafe.UIControllers;
using UnityEngine;
using Zenject;

namespace CatCafe.Managers
{
    /// <summary>
    /// Keeps the errors and exceptions the game logs in the saved ErrorInstance and shows them one
    /// at a time in the error viewer dialogue.
    /// </summary>
    public class ErrorHandlerManager
    {
        ModalDialogueController _modalDialogueController;
        readonly ErrorInstance _errorInstance = new ErrorInstance();
        int _errorIndex = -1;
        // Each load of the game scene makes a new manager; only the live one keeps the log.
        static Application.LogCallback _logHandler;

        [Inject]
        public void Initialise(ModalDialogueController modalDialogueController)
        {
            _modalDialogueController = modalDialogueController;
            _errorInstance.LoadState();
            Application.logMessageReceived -= _logHandler;
            _logHandler = HandleLogMessage;
            Application.logMessageReceived += _logHandler;
        }

        void HandleLogMessage(string condition, string stackTrace, LogType type)
        {
            if (type == LogType.Error || type == LogType.Exception)
            {
                _errorInstance.AddErrorLog(new ErrorHolder(stackTrace, condition, type));
                _errorInstance.SaveState();
            }
        }

        /// <summary>
        /// Shows the next logged error, or the previous one, staying within the log.
        /// </summary>
        public void DisplayError(bool next)
        {
            if (_errorInstance.Errors.Count == 0)
            {
                return;
            }
            _errorIndex = Math.Max(0, Math.Min(_errorInstance.Errors.Count - 1, _errorIndex + (next ? 1 : -1)));
            ErrorHolder error = _errorInstance.GetErrorForIndex(_errorIndex);
            _modalDialogueController.QueueModalDialogue(new ModalDialogueBase
            {
                Title = error.TypeOfError + ": " + error.Condition,
                Description = error.StackTrace,
                Description2 = string.Empty,
                CanDeny = true,
                ModalType = ModalDialogueType.ErrorViewer,
                AnimationDuration = 0.2f
            });
        }
    }
}
