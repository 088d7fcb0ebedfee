using System;
using Zallevio.Connection.Oracle;

namespace Zallevio.Tests.CommonBusiness
{
    /// <summary>A database of its own in the Oracle stand-in, with EMP and DEPT, and the login profile for it.</summary>
    internal sealed class CommonBusinessTestBed : IDisposable
    {
        public const string User = "SYSTEM";

        public readonly ConnectionProfile Profile;
        public readonly DatabaseSession Session;

        public CommonBusinessTestBed()
        {
            string database = "ZC" + Guid.NewGuid().ToString("N").Substring(0, 8).ToUpperInvariant();
            Profile = ConnectionProfile.GetDefaultEntity("common" + database);
            Profile.User = User;
            Profile.Password = "manager";
            Profile.SavePassword = true;
            Profile.DBVersion = "19.0.0.0.0";
            Profile.Profile.Description.Address.Host = "localhost";
            Profile.Profile.Description.Address.Port = 1521;
            Profile.Profile.Description.Data.SID = database;

            Session = new DatabaseSession(Profile);
            Session.ExecuteNonQuery("CREATE TABLE DEPT (DEPTNO NUMBER(2) PRIMARY KEY, DNAME VARCHAR2(14))");
            Session.ExecuteNonQuery("CREATE TABLE EMP (EMPNO NUMBER(4) PRIMARY KEY, ENAME VARCHAR2(10), DEPTNO NUMBER(2))");
            Session.ExecuteNonQuery("INSERT INTO DEPT VALUES (10, 'ACCOUNTING')");
            Session.ExecuteNonQuery("INSERT INTO EMP VALUES (7839, 'KING', 10)");
        }

        public void Dispose()
        {
            Session.Dispose();
        }
    }
}
