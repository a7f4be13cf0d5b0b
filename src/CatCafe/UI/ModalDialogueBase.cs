/*
 * Plain data that describes one modal dialogue for the panels: its texts, whether it can be
 * denied, its type, its animation duration and the handler called when it is dismissed.
 */
using CatCafe.Enums;
using UnityEngine;

namespace CatCafe.UI
{
    // this class is used to hold any relevant information about a modal dialogue
    public class ModalDialogueBase
    {
        public string Title;
        public string Description;
        public string Description2;
        public bool CanDeny;
        public ModalDialogueType ModalType;
        public float AnimationDuration;
        public OnDialogueDismissedHandler OnDialogueDismissed;
        
        public ModalDialogueBase()
        {
            
        }

        /// <summary>
        /// AnimationDuration defaults to 0.2 s in this constructor and the next one; the other two
        /// leave it at 0.
        /// </summary>
        public ModalDialogueBase(bool canDeny, ModalDialogueType modalType, OnDialogueDismissedHandler onDialogueDismissed, float animationDuration = 0.2f)
        {
            CanDeny = canDeny;
            ModalType = modalType;
            OnDialogueDismissed = onDialogueDismissed;
            AnimationDuration = animationDuration;
        }

        /// <summary>
        /// Description2 defaults to an empty string, which the panel's SetModalDialogueFields skips
        /// for key lookup. A null handler is only logged, not rejected.
        /// </summary>
        public ModalDialogueBase(string title, string description, bool canDeny, ModalDialogueType modalType,
            OnDialogueDismissedHandler onDialogueDismissed, float animationDuration = 0.2f, string description2 = "")
        {
            Title = title;
            Description = description;
            Description2 = description2;
            CanDeny = canDeny;
            ModalType = modalType;
            OnDialogueDismissed = onDialogueDismissed;
            AnimationDuration = animationDuration;
            if (onDialogueDismissed == null)
            {
                Debug.Log("Lost the handler in ModalDialogueBase");
            }
        }

        /// <summary>
        /// Leaves the texts null and CanDeny false.
        /// </summary>
        public ModalDialogueBase(ModalDialogueType modalType, OnDialogueDismissedHandler onDialogueDismissed)
        {
            ModalType = modalType;
            OnDialogueDismissed = onDialogueDismissed;
        }
    }
}
