/*
 * Holds user accounts in a name-keyed dictionary and stores each one as its own file,
 * C:/VALRAFEN/Info/User/<name>.xml. The constructor loads every file and ensures Admin and
 * Operator accounts exist, creating them with a default password if absent. SaveOrCreate and
 * Delete change the file first, then the dictionary, then raise Changed. Every read hands out
 * clones.
 */
using VALRAFEN.Base;
using System.Collections.Generic;
using System.IO;

namespace VALRAFEN.UserInfo
{
    public class UserManager : XmlManager<User>
    {
        #region Field

        private Equipment _equipment;

        private readonly string _extension = ".xml";

        private readonly string _filePath = "User/";

        private Dictionary<string, User> _users = new Dictionary<string, User>();

        #endregion Field

        #region Event

        public event UserInfoChanged Changed;

        #endregion Event

        #region Propety

        private Dictionary<string, User> Users { get => _users; set => _users = value; }

        #endregion Propety

        #region Constructor

        public UserManager(Equipment equipment)
        {
            _equipment = equipment;
            RefreshUsers();
        }

        #endregion Constructor

        #region Method

        /// <summary>
        /// Keys come from the Name stored inside each file, not from the file name, so when two
        /// files share a Name the one read last wins. Files that TryReadFile rejects are skipped.
        /// Entries already in memory are never removed here.
        /// </summary>
        public void RefreshUsers()
        {
            DirectoryInfo di = new DirectoryInfo("C:/VALRAFEN/Info/" + _filePath);

            if (!di.Exists)
            {
                di.Create();
            }

            foreach (FileInfo fileInfo in di.GetFiles("*" + _extension))
            {
                User user = new User();

                if (TryReadFile(fileInfo.FullName, out user))
                {
                    if (Users.ContainsKey(user.Name))
                    {
                        Users[user.Name] = user.Clone();
                    }
                    else
                    {
                        Users.Add(user.Name, user.Clone());
                    }
                }
            }

            // During construction no handler can be subscribed yet, so the Changed raised by these
            // SaveOrCreate calls reaches nobody.
            if (!Users.ContainsKey("Admin"))
            {
                User user = new User();
                user.Name = "Admin";
                user.Password = "1234";
                user.Level = UserLevel.Master;

                SaveOrCreate(user);
            }

            if (!Users.ContainsKey("Operator"))
            {
                User user = new User();
                user.Name = "Operator";
                user.Password = "1234";
                user.Level = UserLevel.Operator;

                SaveOrCreate(user);
            }
        }

        /// <summary>
        /// The path is built from user.Name. Saving a user under a changed name therefore writes a
        /// new file and leaves the old file and its dictionary entry in place.
        /// </summary>
        public void SaveOrCreate(User user)
        {
            SaveFile("C:/VALRAFEN/Info/" + _filePath + user.Name + _extension, user);

            if (Users.ContainsKey(user.Name))
            {
                Users[user.Name] = user.Clone();
            }
            else
            {
                Users.Add(user.Name, user.Clone());
            }

            Changed?.Invoke();
        }

        /// <summary>
        /// Changed is raised even when no such user was stored.
        /// </summary>
        public void Delete(string userName)
        {
            DeleteFile("C:/VALRAFEN/Info/" + _filePath + userName + _extension);
            if (Users.ContainsKey(userName))
            {
                Users.Remove(userName);
            }

            Changed?.Invoke();
        }

        /// <summary>
        /// Lookups use the dictionary's default comparer, so names are case-sensitive.
        /// </summary>
        public bool ExistsUser(string userName)
        {
            if (_users.ContainsKey(userName))
            {
                return true;
            }

            return false;
        }

        public User GetUser(string userName)
        {
            if (ExistsUser(userName))
            {
                return _users[userName].Clone();
            }

            return null;
        }

        public User[] GetUserList()
        {
            // The array holds clones in dictionary enumeration order, so edits to it never reach
            // stored users.
            List<User> users = new List<User>();

            foreach (User user in Users.Values)
            {
                users.Add(user.Clone());
            }

            return users.ToArray();
        }

        #endregion Method
    }
}
