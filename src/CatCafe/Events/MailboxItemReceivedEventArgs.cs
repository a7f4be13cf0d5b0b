/*
 * Wraps a received MailItem and exposes its fields through read-only properties, each read from
 * the item on access.
 */
using System;

namespace CatCafe.Events
{
    public class MailboxItemReceivedEventArgs : EventArgs
    {
        MailItem mailItem;

        public MailboxItemReceivedEventArgs(MailItem mailItem)
        {
            this.mailItem = mailItem;
        }

        /// <summary>
        /// The cast throws InvalidCastException when the item's data is not a SupportMailBody, so
        /// ItemType, Message and Amount only work for support mail.
        /// </summary>
        private SupportMailBody supportMailBody
        {
            get
            {
                return (SupportMailBody)mailItem.data;               
            }
        }

        public string Sender => mailItem.sender;
        public int ID => mailItem.id;
        public int CreatedOn => mailItem.created_on;
        public int MailType => mailItem.data.mailType;
        public string ItemType => supportMailBody.data;
        public string Message => supportMailBody.message;
        public int Amount => supportMailBody.amount;
    }
}
