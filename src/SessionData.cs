/*
 * Turns a session HTTP response into time and version values, which are filled from the JSON body
 * only on success, and then hands this object to the stored delegate.
 */
using Newtonsoft.Json;
using CI.HttpClient;
using UPlatform;

public class SessionData : ReturnedData {
    public uint time;
    public int version;

    public SessionDelegate sessionDelegate;

    public SessionData (SessionDelegate sd) {
        sessionDelegate = sd;
    }

	public void ProcessResponse(HttpResponseMessage<string> responseMessage) {
		StatusCode = responseMessage.StatusCode;
		IsSuccessStatusCode = responseMessage.IsSuccessStatusCode;

		if (IsSuccessStatusCode) {
			string bodyString = responseMessage.Data;
			JsonConvert.PopulateObject (bodyString, this);
		}
        // The delegate also runs on failure, so callers must check IsSuccessStatusCode before
        // trusting time or version.
        sessionDelegate (this);
	}

}
