/*
 * Lists the net service names in the default Oracle home's tnsnames.ora file, and saves, loads and
 * deletes connection profiles as .profile files under a Connection folder in the application data
 * folder. The static TNS reader works on its own. The profile methods pass through to a private
 * nested isolator that the constructor creates, and that isolator makes the folder if it is
 * missing. Passwords are encrypted on save only when the profile asks to keep them, and are
 * decrypted on load.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Zallevio.Common.Business.DataIsolate;
using Zallevio.Common.Business.DataModel;
using Zallevio.Connection.Oracle;

namespace App.Protection
{
    internal class ConnectionProfileService
    {
        /// <summary>
        /// Created once for each service; its constructor makes sure the profile folder exists, so
        /// every later file call can rely on it.
        /// </summary>
        private readonly ConnectionDataIsolator FDataIsolator;

        public ConnectionProfileService()
        {
            FDataIsolator = new ConnectionDataIsolator();
        }

        private static readonly string strTNSPath = @"NETWORK\ADMIN";
        private static readonly string strTNSFileName = @"tnsnames.ora";
        /// <summary>
        /// Put into the collected name text wherever an '=' ends a top-level name, then used to
        /// split that text back into names.
        /// </summary>
        private static char strSplitCharactor = ',';

        private ConnectionDataIsolator FConnectionDataIsolator
        {
            get { return FDataIsolator; }
        }

        /// <summary>
        /// 取得所有的TNS設定
        /// </summary>
        public static List<string> ReadDataBaseNames()
        {
            OracleHome ohObj = OracleHomeProvider.GetDefaultOracleHome();
            // Returns an empty list, not null, when there is no default home, no NETWORK\ADMIN
            // folder or no tnsnames.ora file.
            if (ohObj != null)
            {
                string OracleHomePath = Path.Combine(ohObj.Path, strTNSPath);
                string tnsFilePath = Path.Combine(ohObj.Path, strTNSPath, strTNSFileName);

                if (Directory.Exists(OracleHomePath))
                {
                    if (File.Exists(tnsFilePath))
                    {
                        return GetDataBaseNameList(tnsFilePath).ToList();
                    }
                }
            }
            //若找不到的話，回傳空值
            return new List<string>();
        }

        /// <summary>
        /// Collects the text that sits outside all parentheses, which in tnsnames.ora is the name
        /// before each '='. For 'ORCL = (DESCRIPTION = (...))' followed by 'TEST=(...)', the
        /// outside characters are 'ORCL=' and 'TEST='. That gives 'ORCL,TEST,', which is trimmed to
        /// 'ORCL,TEST' and split into two names; whitespace is dropped, so names carry no padding.
        /// </summary>
        private static string[] GetDataBaseNameList(string tnsFilePath)
        {
            string strDataBaseNames = string.Empty;
            using (StreamReader oFile = new StreamReader(tnsFilePath, Encoding.Default))
            {
                // Tracks the parenthesis depth and is kept across lines, so an entry whose
                // description spans many lines stays hidden until its last ')' closes it.
                Stack stack = new Stack();
                string strLine;
                while ((strLine = oFile.ReadLine()) != null)
                {
                    // The blank-line check must run first, because the comment check reads the
                    // first character of the trimmed line, and that would fail on a line of only
                    // spaces.
                    if (IsIgnoreFileLine(strLine))
                        continue;

                    if (IsAnnotationFileLine(strLine))
                        continue;

                    //檢查是否有重複的"(" 、 ")"
                    for (int i = 0; i < strLine.Length; i++)
                    {
                        Char ch = strLine[i];
                        //註釋符號之後的內容忽略
                        if (ch == '#')
                            break;

                        if (ch != '\t' && ch != '\n' && ch != '\r' && ch != ' ')
                        {
                            if (ch == '(')
                            {
                                stack.Push(ch);
                            }
                            else if (ch == ')')
                            {
                                stack.Pop();
                            }
                            else
                            {
                                // Only depth zero counts, so everything inside any parentheses,
                                // such as host and port values, is skipped.
                                if (stack.Count == 0)
                                {
                                    // An '=' ends a name and becomes the separator, so each
                                    // top-level entry adds 'name,'.
                                    strDataBaseNames += ch == '=' ? strSplitCharactor.ToString() : ch.ToString();
                                }
                            }
                        }
                    }
                }
            }
            //排除最下方會多一個","的情形
            if (strDataBaseNames.EndsWith(strSplitCharactor.ToString()))
            {
                strDataBaseNames = strDataBaseNames.Remove(strDataBaseNames.Length - 1);
            }

            // A file with no entries leaves the text empty, and splitting empty text gives one
            // empty string rather than an empty array.
            return strDataBaseNames.Split(new Char[] { strSplitCharactor });
        }

        //整行為忽略(空白行)
        static bool IsIgnoreFileLine(string strLine)
        {
            if (!string.IsNullOrEmpty(strLine))
            {
                return strLine.Trim().Length == 0;
            }
            return true;
        }

        /// <summary>
        /// 註釋
        /// </summary>
        static bool IsAnnotationFileLine(string strLine)
        {
            // A line of one character is not treated as a comment here; a lone '#' is still
            // skipped by the character loop, which stops at '#'.
            if (strLine.Length > 1)
            {
                return strLine.Trim()[0] == '#';
            }
            else
            {
                return false;
            }
        }

        #region 檔案管理
        public void DeleteProfile(string strFileName)
        {
            FConnectionDataIsolator.RemoveProfileFile(strFileName);
        }

        public void UpdateProfile(ConnectionProfile entity)
        {
            var strFileName = entity.FileName;
            // The profile's own FileName is used as the name, so the file written is that name
            // plus .profile in the connection folder.
            FConnectionDataIsolator.SaveProfile(entity, strFileName);
        }

        public IEnumerable<ConnectionProfile> GetProfiles()
        {
            return FConnectionDataIsolator.LoadProfiles();
        }

        #region Nested types

        private class ConnectionDataIsolator
        {
            public ConnectionDataIsolator()
            {
                // The folder is fixed at construction: the application data folder plus
                // 'Connection'.
                ConnectionFolder = Path.Combine(Licensing.AppPaths.AppDataFolder, ConnectionFolderName);
                if (!Directory.Exists(ConnectionFolder))
                {
                    Zallevio.Common.Business.DataIsolate.FileIsolator.CreateFolder(ConnectionFolder);
                }
            }

            readonly string ConnectionFolder;
            static readonly string ProfileFileNameExtension = @".profile";
            static readonly string ConnectionFolderName = @"Connection";


            /// <summary> 刪除連線環境資訊 </summary>
            public void RemoveProfileFile(string strFileName)
            {
                // Callers pass the bare name, and the .profile extension is added here.
                var strDeleteFilePath = Path.Combine(ConnectionFolder, strFileName + ProfileFileNameExtension);
                Zallevio.Common.Business.DataIsolate.FileIsolator.Delete(strDeleteFilePath);
            }

            /// <summary>
            /// 更新連線設定
            /// </summary>
            /// <param name="entity"></param>
            /// <param name="strOldName">原名</param>
            public void SaveProfile(ConnectionProfile entity, string strOldName)
            {
                //獲取該檔案的完整目錄名稱
                var strPath = Path.Combine(ConnectionFolder, strOldName + ProfileFileNameExtension);

                // The caller's plaintext password is kept here so the entity can be restored after
                // the temporary changes below.
                string strCachePassword = entity.Password;
                if (!entity.SavePassword)
                {
                    // When the password is not to be kept, an empty string is written instead, so
                    // nothing is encrypted or stored.
                    entity.Password = string.Empty;
                }

                //在存檔時檢查若有勾選密碼則存檔，若未勾選密碼則不存
                try
                {
                    //若有輸入密碼時就做加密的動作
                    if (!string.IsNullOrEmpty(entity.Password))
                    {
                        entity.Password = PasswordProtector.EncryptString(entity.Password);
                    }
                    FileIsolator.Save(entity, strPath);
                }
                finally
                {
                    // Runs even if encryption or saving throws, so the caller's entity always
                    // comes back with its original password.
                    entity.Password = strCachePassword;
                }
            }

            public List<ConnectionProfile> LoadProfiles()
            {
                //取得連線存檔資料
                List<ConnectionProfile> lstConnectionProfile = new List<ConnectionProfile>();
                // AllDirectories also picks up .profile files in subfolders of the connection
                // folder.
                var Files = Directory.GetFiles(ConnectionFolder, @"*" + ProfileFileNameExtension, SearchOption.AllDirectories);
                for (int i = 0; i < Files.Length; i++)
                {
                    var entity = FileIsolator.Load<ConnectionProfile>(Files[i]);
                    // Files that load as null are skipped rather than added.
                    if (entity != null)
                    {
                        //需要經過解密的動作
                        //如果有密碼時就解密
                        if (!string.IsNullOrEmpty(entity.Password) && entity.SavePassword)
                        {
                            entity.Password = PasswordProtector.DecryptString(entity.Password);
                        }
                        else
                        {
                            entity.Password = "";
                        }

                        lstConnectionProfile.Add(entity);
                    }
                }

                return lstConnectionProfile;
            }
        }
        #endregion
        #endregion

    }
}
