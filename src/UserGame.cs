/// <summary>
/// Game record for a user, whose public payload's type is chosen through TPublicData.
/// </summary>
public class UserGame<TPublicData>
{
    public uint created_on;
    public uint id;
    public bool maintenance;
    public TPublicData @public;
    public bool reset;
    public string sponsor_parent_id;
    public uint updated_on;
    public bool gdpr_acceptance;
}
