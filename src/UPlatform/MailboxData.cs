/*
 * Parses a mailbox HTTP response into typed mail items. Each JSON entry's data.mailType picks the
 * body class to build, the list is rebuilt on every call, and the stored delegate runs whether or
 * not the request succeeded.
 */
using System;
using CI.HttpClient;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UPlatform {
	public class MailboxData : ReturnedData {
		public List<MailItem> mailItems;
		public ProcessMailboxDelegate mailboxDelegate;

		public MailboxData (ProcessMailboxDelegate mbd) {
			mailboxDelegate = mbd;
		}
		
		public void ProcessResponse (HttpResponseMessage<string> responseMessage) {
			// Replaced even on failure, so callers see an empty list rather than stale items.
			mailItems = new List<MailItem>();
			StatusCode = responseMessage.StatusCode;
			IsSuccessStatusCode = responseMessage.IsSuccessStatusCode;
			
			if (IsSuccessStatusCode) {
				String jsonString = responseMessage.Data;
				try{
					JObject root = JObject.Parse(jsonString);
					JArray jsonMailItems = (JArray)root["mailItems"];
					int MI_count = jsonMailItems.Count;
					for (int i = 0; i < MI_count; i++){
						JObject mi = (JObject)jsonMailItems[i];
						// Entries with a type other than 0, 1 or 6 are skipped. A missing data or
						// mailType throws an exception that the JsonReaderException handler below
						// does not catch.
						int data_mailType = (int)mi["data"]["mailType"];
						MailItem pmi = new MailItem();

						switch(data_mailType) {

						//SocialMailBody
						case 0:
							pmi = new MailItem
							{
								created_on = (int)mi["created_on"],
								id = (int)mi["id"],
								sender = (string)mi["sender"],
								data = new SocialMailBody
								{
									mailType = data_mailType,
									friendPicUrl = (string)mi["data"]["friendPicUrl"],
									fromName = (string)mi["data"]["fromName"],
									giftId = (string)mi["data"]["giftId"]
								}
							};
							mailItems.Add(pmi);
							break;

						//SupportMailBody
						case 1:
							pmi = new MailItem
							{
								created_on = (int)mi["created_on"],
								id = (int)mi["id"],
								sender = (string)mi["sender"],
								data = new SupportMailBody
								{
									mailType = data_mailType,
									amount = (int)mi["data"]["amount"],
									data = (string)mi["data"]["data"],
									message = (string)mi["data"]["message"]
								}
							};
							mailItems.Add(pmi);
							break;

						//CouponMailBody
						case 6: ;
							// Every property of data becomes a coupon keyed by its name, and
							// mailType itself maps to an empty CouponBody. For example,
							// {"mailType":6,"a1":{...}} yields keys "mailType" and "a1". Coupons
							// read "giftID", while social mail reads "giftId".
							JObject couponData = (JObject)mi["data"];
							Dictionary<string, CouponBody> couponBodies = new Dictionary<string, CouponBody>();
							foreach (KeyValuePair<string, JToken> p in couponData){
								string key = p.Key;
								CouponBody cb = new CouponBody();
								if(key != "mailType"){
									cb = new CouponBody
									{
										friendPicUrl = (string)mi["data"][key]["friendPicUrl"],
										fromName = (string)mi["data"][key]["fromName"],
										giftId = (string)mi["data"][key]["giftID"],
										messageText = (string)mi["data"][key]["messageText"]
									};
								}
								couponBodies.Add(key, cb);
							}
							pmi = new MailItem
							{
								created_on = (int)mi["created_on"],
								id = (int)mi["id"],
								sender = (string)mi["sender"],
								data = new CouponMailBody
								{
									mailType = data_mailType,
									coupons = couponBodies
								}
							};
							mailItems.Add(pmi);
							break;
						}

						
					}
				}
				catch(JsonReaderException) {
					// Only JSON syntax errors land here, leaving the list empty and errors holding
					// the single code 5; the delegate still runs afterwards.
					errors = new List<int>{5};
				}
			}
			mailboxDelegate(this);
			
		}

	}
}
