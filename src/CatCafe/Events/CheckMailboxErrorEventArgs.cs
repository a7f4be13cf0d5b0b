/*
 * Specialises the remote error arguments for a mailbox check, using MailboxData and no interrupted
 * action.
 */
using UnityEngine;
using UPlatform;

namespace CatCafe.Events
{
    public class CheckMailboxErrorEventArgs : RemoteErrorEventArgs<MailboxData>
    {
        public CheckMailboxErrorEventArgs(MailboxData mailboxData) : base(mailboxData)
        {

        }
    }
}
