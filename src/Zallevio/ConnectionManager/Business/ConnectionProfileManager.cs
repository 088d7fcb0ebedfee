/*
 * Offers the connection profile operations as static methods over a single
 * ConnectionProfileService, which is created when the class is first used, so the profile folder
 * is made at that point. TNS names are read through the service's static method instead.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using App.Protection;
using Zallevio.Connection.Oracle;

namespace Zallevio.ConnectionManager.Business
{
    public static class ConnectionProfileManager
    {
        private static ConnectionProfileService FConnectionProfileManager = new ConnectionProfileService();

        /// <summary>
        /// 取得所有的TNS設定(Local)
        /// </summary>
        public static List<string> GetAllDataBaseFromTNS()
        {
            return ConnectionProfileService.ReadDataBaseNames();
        }

        public static ObservableCollection<ConnectionProfile> GetAllConnntions()
        {
            // Each call reloads every profile from disk into a new collection.
            return new ObservableCollection<ConnectionProfile>(FConnectionProfileManager.GetProfiles());
        }

        public static void UpdateExsitedConnectionProfile(ConnectionProfile entity)
        {
            FConnectionProfileManager.UpdateProfile(entity);
        }

        /// <summary>
        ///刪除連線環境資訊 
        /// </summary>
        public static void DeleteConnectionProfle(string strFileName)
        {
            FConnectionProfileManager.DeleteProfile(strFileName);
        }
    }
}
