/*
 * Carries the data for a customer bio modal: the customer, display strings and, for VIP customers,
 * paragraph localisation keys. Each constructor passes false and the modal settings to
 * ModalDialogueBase. The first two constructors differ only in whether VIPDescriptions is filled.
 * The third forwards a title and description and leaves the customer fields unset.
 */
using CatCafe.Enums;
using CatCafe.Instances;

namespace CatCafe.UI.CustomerBio
{
    /// <summary>
    /// Modal dialogue for customer bio.
    /// </summary>
    public class CustomerBioBase : ModalDialogueBase
    {
        public CustomerInstance CustomerInstance;

        public string Name;
        public string Ethnicity;
        /// <summary>
        /// Age is kept as text, but CustomerBioPanel parses it with int.Parse, so it must hold an
        /// integer string.
        /// </summary>
        public string Age;
        public string Occupation;

        /// <summary>
        /// CustomerBioPanel reads these keys by index for each unlocked paragraph; the first
        /// constructor leaves this array null.
        /// </summary>
        public string[] VIPDescriptions;

        //Custom Constructor for a customer bio.
        public CustomerBioBase(CustomerInstance customer, string name, string ethnicity, string age, string occupation, ModalDialogueType modalType,
                OnDialogueDismissedHandler onDialogueDismissed, float animationDuration = 0.2f) : base(false, modalType, onDialogueDismissed, animationDuration)
        {
            CustomerInstance = customer;
            Name = name;
            Ethnicity = ethnicity;
            Age = age;
            Occupation = occupation;
            ModalType = modalType;
            OnDialogueDismissed = onDialogueDismissed;
        }

        //Custom Constructor for a customer bio.
        public CustomerBioBase(CustomerInstance customer, string name, string ethnicity, string age, string occupation, string[] descriptions, ModalDialogueType modalType,
                OnDialogueDismissedHandler onDialogueDismissed, float animationDuration = 0.2f) : base(false, modalType, onDialogueDismissed, animationDuration)
        {
            CustomerInstance = customer;
            Name = name;
            Ethnicity = ethnicity;
            Age = age;
            Occupation = occupation;
            VIPDescriptions = descriptions;
            ModalType = modalType;
            OnDialogueDismissed = onDialogueDismissed;
        }

        /// <summary>
        /// This constructor leaves CustomerInstance and the string fields unset, so
        /// CustomerBioPanel cannot use a dialogue built this way.
        /// </summary>
        public CustomerBioBase(string title, string description, bool canDeny, ModalDialogueType modalType, OnDialogueDismissedHandler onDialogueDismissed,
            float animationDuration = 0.2f) : base(title, description, canDeny, modalType, onDialogueDismissed, animationDuration, string.Empty)
        {
        }
    }
}
