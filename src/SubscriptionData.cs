/*
 * Turns a subscription HTTP response into success and message fields. The status is copied, a
 * successful byte body is decoded as UTF-8 JSON and merged into this object, and the delegate is
 * then always invoked.
 */
using Newtonsoft.Json;
using System.Text;
using CI.HttpClient;
using UPlatform;

public class SubscriptionData : ReturnedData {
    public bool success;
    public string message;

    public SubscriptionDelegate subDelegate;

    public SubscriptionData (SubscriptionDelegate sdd) {
        subDelegate = sdd;
    }

	public void ProcessResponse(HttpResponseMessage<byte[]> responseMessage) {
		StatusCode = responseMessage.StatusCode;
		IsSuccessStatusCode = responseMessage.IsSuccessStatusCode;

		if (IsSuccessStatusCode) {
			// The body arrives as raw bytes, so it is decoded before parsing.
			string bodyString = Encoding.UTF8.GetString(responseMessage.Data);
			JsonConvert.PopulateObject (bodyString, this);
		}
		subDelegate (this);
	}

}
