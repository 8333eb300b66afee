// Stand-in for the client SDK (VideoOS.Platform): the login settings of the operator on each server.
using System.Collections.Generic;

namespace VideoOS.Platform.Login
{
    public sealed class LoginSettings
    {
        internal static readonly Dictionary<ServerId, LoginSettings> ByServer = new Dictionary<ServerId, LoginSettings>();

        internal LoginSettings(string userName, string[] roles)
        {
            FullyQualifiedUserName = UserName = UserIdentity = userName;
            GroupMemberShip = roles;
        }

        public string FullyQualifiedUserName { get; }
        public string UserName { get; }
        public string UserIdentity { get; }
        public string[] GroupMemberShip { get; }

        public static LoginSettings? GetLoginSettings(ServerId serverId) =>
            ByServer.TryGetValue(serverId, out var settings) ? settings : null;
    }
}
