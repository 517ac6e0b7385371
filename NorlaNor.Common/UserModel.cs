using System;

namespace NorlaNor.Common
{
    /// <summary>
    /// Used for passing the user model between the server and client.
    /// For security reasons, the password is passed separately.
    /// </summary>
    public class UserModel : IApiReturnData
    {
        /// <summary>
        /// The Guid. Required.
        /// </summary>
        public readonly string Id;

        /// <summary>
        /// The display name. Required.
        /// </summary>
        public readonly string UserName;

        /// <summary>
        /// Email address. May be null.
        /// </summary>
        public readonly string Email;

        /// <summary>
        /// Id and UserName must be non-blank and are stored untrimmed. Email is stored as given,
        /// with no format check.
        /// </summary>
        public UserModel(string id, string userName, string email)
        {
            if (String.IsNullOrWhiteSpace(id))
                throw new ArgumentNullException("id");

            if (String.IsNullOrWhiteSpace(userName))
                throw new ArgumentNullException("userName");

            Id = id;
            UserName = userName;
            Email = email;
        }

        public override string ToString()
        {
            return String.Format("Id: {0}, UserName: {1}, Email: {2}", Id, UserName, Email);
        }
    }
}
