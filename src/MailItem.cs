/*
 * Mail records: each item carries an id, sender and timestamp, plus a body whose subclass depends
 * on its numeric mail type.
 */
using System.Collections.Generic;


public class MailItem {
	public int created_on;
	public int id;
	public string sender;
	public MailBody data;

	/// <summary>
	/// Reads the type from the body, so it throws NullReferenceException while data is null.
	/// </summary>
	public int MailType { get { return data.mailType; } }
}

public class MailBody {
	public int mailType;
}

public class SupportMailBody : MailBody {
	public string message;
	public string data;
	public int amount;
}

public class SocialMailBody : MailBody {
	public string fromName;
	public string friendPicUrl;
	public string giftId;
}

public class CouponMailBody : MailBody {
	public Dictionary<string, CouponBody> coupons;
}
