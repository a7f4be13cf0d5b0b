/*
 * Unity component that receives a native share result as one dash-separated string, splits it into
 * action name, result, reason and data, and raises an event with the provider it was initialised
 * with. A provider should call Initialise and subscribe before the native message arrives, because
 * the event passes whatever object was stored at that moment.
 */
using System;
using UnityEngine;

namespace Talbefen.Extensions.Social 
{
    public class ShareCallbackObject<T> : MonoBehaviour where T : IShareProvider
    {
        public string ActionName;
        public ShareResult Result;
        public string Reason;
        public string Data;

        private T _originalObject;

        public delegate void OnResultReceivedHandler(T originalObject, string ActionName, ShareResult result, string reason, string data);
        public event OnResultReceivedHandler OnResultReceived;

        public void Initialise(T originalObject)
        {
            _originalObject = originalObject;
        }


        /// <summary>
        /// Runs before every parse, so fields from an earlier message never leak into the next;
        /// Result starts as ServerPostError.
        /// </summary>
        private void ClearData()
        {
            ActionName = string.Empty;
            Result = ShareResult.ServerPostError;
            Reason = string.Empty;
            Data = string.Empty;
        }

        // Message format examples:
        // tweetcompose-Success-Reason:Reason provided:Data:Data provided
        // tweetcompose-Cancelled-Reason:Reason provided:Data:Data provided

        public void OnResultCallback(string result)
        {
            ClearData();
            Debug.LogFormat("ShareCallbackObject received message \"{0}\"", result);
            if (!string.IsNullOrEmpty(result))
            {
                // A dash inside the reason or data text gives more than four parts, which falls to
                // the default case: ServerPostError with all text fields left empty.
                string[] parts = result.Split('-');

                switch (parts.Length)
                {
                    // Each case processes its own part, then continues with the parts before it
                    case 4:
                        Data = GetBlockData(parts[3], "Data");
                        goto case 3;
                    case 3:
                        Reason = GetBlockData(parts[2], "Reason");
                        goto case 2;
                    case 2:
                        // Case-insensitive, so "Success" and "SUCCESS" both map to Success; any
                        // other word becomes ServerPostError.
                        switch (parts[1].ToLower())
                        {
                            case "success":
                                Result = ShareResult.Success;
                                break;
                            case "cancelled":
                                Result = ShareResult.Cancelled;
                                break;
                            default:
                                Result = ShareResult.ServerPostError;
                                break;
                        }
                        goto case 1;
                    case 1:
                        ActionName = parts[0];
                        break;
                    default:
                        Result = ShareResult.ServerPostError;
                        break;
                }

            }

            Debug.LogFormat("ShareCallbackObject:\nActionName:{0}\nResult:{1}\nReason:{2}\nData:{3}", ActionName, Result, Reason, Data);

            // With no subscriber nothing is raised, and the parsed values stay only on the
            // component's fields.
            if (OnResultReceived != null)
            {
                OnResultReceived(_originalObject, ActionName, Result, Reason, Data);
            }
        }

        /// <summary>
        /// Expects exactly "Label:value" with a case-insensitive label. "Reason:Reason provided"
        /// gives "Reason provided", but a value containing another colon, or a wrong label, gives
        /// "Invalid format".
        /// </summary>
        private string GetBlockData(string sourceString, string expectedBlock)
        {
            string[] blockParts = sourceString.Split(':');
            if (blockParts.Length == 2 && blockParts[0].ToLower() == expectedBlock.ToLower())
            {
                return blockParts[1];
            }

            return "Invalid format";
        }
    }


}
