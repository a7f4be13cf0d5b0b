/// <summary>
/// Account record holding identity, email, verification and maintenance flags, and timestamps.
/// </summary>
public class User {
        public uint created_on;
        public string email;
        public bool emailVerified;
        public string id;
        public bool maintenance;
        public uint updated_on;
        public string username;
}
