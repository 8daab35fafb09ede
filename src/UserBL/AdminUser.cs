/*
 * Holds the signed-in user's identity, category, inactive flag and connection string, stored in
 * the session.
 */
namespace FT.UserBL
{
    public class UserInfo
    {
        public string MFConString;
    }

    public class AdminUser
    {
        public string UserId;
        public string GroupId;
        public int Category;
        public string UserUniqueId;
        public bool IsInactive;
        public UserInfo UserInfo = new UserInfo();
    }
}
