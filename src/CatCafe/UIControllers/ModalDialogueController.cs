/*
 * Runs the game's modal dialogues strictly one after another: a queued dialogue waits until the
 * shown one has closed, and each one is drawn by the ModalDialogueContainer panel for its type.
 * _currentDialogue is set from the moment a dialogue shows until its close has finished, while
 * _currentPanel is set only while that dialogue can still be closed. Closing runs a coroutine on
 * the container that animates the panel out, calls the dismissal handler and then shows the next
 * queued dialogue.
 */
using System.Collections;
using System.Collections.Generic;
using CatCafe.Enums;
using CatCafe.Managers;
using CatCafe.UI;
using CatCafe.UI.ModalDialogue;
using Zenject;

namespace CatCafe.UIControllers
{
	/// <summary>
	/// Shows queued modal dialogues one at a time, each in the container's panel for its type.
	/// </summary>
	public class ModalDialogueController
	{
		private readonly Queue<ModalDialogueBase> _queuedDialogues = new Queue<ModalDialogueBase>();
		private ModalDialogueContainer _modalDialogueContainer;
		private ModalDialogueBase _currentDialogue;
		private ModalDialoguePanel _currentPanel;

		[Inject]
		public void Initialise(ModalDialogueContainer modalDialogueContainer, BackButtonManager backButtonManager)
		{
			this._modalDialogueContainer = modalDialogueContainer;
			// HandleBackButton returns false when nothing can be closed.
			backButtonManager.AddBackButtonAction("ModalDialogue", HandleBackButton, 200);
		}

		public void QueueModalDialogue(ModalDialogueBase modalDialogue)
		{
			_queuedDialogues.Enqueue(modalDialogue);
			// While a dialogue is showing or closing, the new one only waits; CloseDialogue shows
			// it later.
			if (_currentDialogue == null)
			{
				ShowNextDialogue();
			}
		}

		/// <summary>
		/// Animates the shown dialogue out, gives its handler the answer, then shows the next one.
		/// </summary>
		public void TriggerCloseOfCurrentDialogue(bool accepted = false)
		{
			if (_currentPanel == null)
			{
				return;
			}
			// Stops the panel's own coroutines, such as a still-running AnimateIn, before
			// animating it out.
			_currentPanel.StopAllCoroutines();
			// Started on the container, not the panel, so a later StopAllCoroutines on this panel
			// cannot cut the close short.
			_modalDialogueContainer.StartCoroutine(CloseDialogue(_currentPanel, _currentDialogue, accepted));
			// Cleared at once so another close or back press during this animation does nothing;
			// _currentDialogue stays set, so new dialogues keep queueing.
			_currentPanel = null;
		}

		private void ShowNextDialogue()
		{
			// On an empty queue _currentDialogue becomes null, which lets the next
			// QueueModalDialogue show at once.
			_currentDialogue = _queuedDialogues.Count > 0 ? _queuedDialogues.Dequeue() : null;
			if (_currentDialogue == null)
			{
				return;
			}
			_currentPanel = GetPanel(_currentDialogue.ModalType);
			_currentPanel.gameObject.SetActive(true);
			_currentPanel.SetModalDialogueFields(_currentDialogue);
			_currentPanel.StartCoroutine(_currentPanel.AnimateIn());
		}

		private IEnumerator CloseDialogue(ModalDialoguePanel panel, ModalDialogueBase dialogue, bool accepted)
		{
			yield return panel.AnimateOut(this);
			if (dialogue.OnDialogueDismissed != null)
			{
				dialogue.OnDialogueDismissed(accepted);
			}
			ShowNextDialogue();
		}

		private bool HandleBackButton()
		{
			if (_currentPanel == null)
			{
				return false;
			}
			TriggerCloseOfCurrentDialogue();
			return true;
		}

		private ModalDialoguePanel GetPanel(ModalDialogueType modalType)
		{
			switch (modalType)
			{
				case ModalDialogueType.Error: return _modalDialogueContainer.ModalErrorDialoguePanel;
				case ModalDialogueType.LevelUp: return _modalDialogueContainer.ModalLevelUpDialoguePanel;
				case ModalDialogueType.CustomerBio: return _modalDialogueContainer.CustomerBioPanel;
				case ModalDialogueType.VIPCustomerBio: return _modalDialogueContainer.VIPCustomerBioPanel;
				case ModalDialogueType.ErrorViewer: return _modalDialogueContainer.ModalErrorViewerDialoguePanel;
				case ModalDialogueType.GoalHelper: return _modalDialogueContainer.ModalGoalHelperDialoguePanel;
				case ModalDialogueType.FirstTimePlaying: return _modalDialogueContainer.FirstTimePlayingDialoguePanel;
				case ModalDialogueType.RatePrompt: return _modalDialogueContainer.RatePromptDialoguePanel;
				case ModalDialogueType.RatePromptStage2: return _modalDialogueContainer.RatePromptDialoguePanelStage2;
				case ModalDialogueType.SnapshotShare: return _modalDialogueContainer.SnapshotShareDialogue;
				case ModalDialogueType.PurchaseMoreCurrency: return _modalDialogueContainer.PurchaseMoreCurrencyDialogue;
				// Notification and any type not listed use the notification panel.
				default: return _modalDialogueContainer.ModalNotificationDialoguePanel;
			}
		}
	}
}
