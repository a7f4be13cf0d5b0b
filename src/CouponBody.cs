/// <summary>
/// One coupon inside a coupon mail, keyed by its name in CouponMailBody.coupons.
/// </summary>
public class CouponBody {
	public string friendPicUrl;
	public string fromName;
	public string giftId;
	public string messageText;
}
