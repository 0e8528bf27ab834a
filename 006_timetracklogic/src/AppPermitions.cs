/*
 * Turns three flag strings into read-only booleans, on top of the version name, device and user
 * limits and app name that the constructor passes to the Version base class. The constructor
 * parses each flag in turn, and each load method writes only its own field, so the order of the
 * three calls does not matter. Each flag starts false and becomes true only when its string
 * converts to true. A string that cannot be converted leaves the flag false and logs the error
 * instead of throwing, so a bad value never stops construction.
 */
using System;
using static time.track.utils.Shared;

namespace time.track.logic
{
    public class AppPermitions : Version
    {
        #region Attributes

        /// <summary>
        /// These three fields are set only by the constructor's load methods; the properties below
        /// expose them read-only.
        /// </summary>
        bool _reportGO = false;
        bool _allRolesAccess = false;
        bool _elroro = false;

        #endregion

        #region Properties

        public bool IsElroro
        {
            get { return _elroro; }
        }

        public bool IsReportGO
        {
            get { return _reportGO; }
        }
        public bool HasAllRolesAccess
        {
            get { return _allRolesAccess; }
        }

        #endregion

        #region Constructors

        public AppPermitions(string versionName, string elroro, string reportGO, string allRolesAccess, int devicesLimit, int usersLimit, string appName) : base(versionName, devicesLimit, usersLimit, appName)
        {
            LoadElroroPermitions(elroro);
            LoadReportGOPermitions(reportGO);
            LoadAllRolesAccessPermitions(allRolesAccess);
        }
        #endregion

        #region Private Methods
        void LoadElroroPermitions(string elroro)
        {
            try
            {
                // Convert.ToBoolean accepts "true" or "false" in any letter case, and a null
                // string gives false without an exception. Text such as "1" or "yes" throws
                // FormatException, which falls to the general catch below.
                if (Convert.ToBoolean(elroro))
                {
                    _elroro = true;
                }
            }
            catch (InvalidCastException e)
            {
                _elroro = false;
                Log.Error("Error AppPermitions (LoadElroroConfigurations)!", e);
            }
            catch (Exception e)
            {
                _elroro = false;
                Log.Error("Error AppPermitions (LoadElroroConfigurations)!", e);
            }
        }
        /// <summary>
        /// Same parsing and failure rules as LoadElroroPermitions, applied to the report flag.
        /// </summary>
        void LoadReportGOPermitions(string reportGO)
        {
            try
            {
                if (Convert.ToBoolean(reportGO))
                {
                    _reportGO = true;
                }
            }
            catch (InvalidCastException e)
            {
                _reportGO = false;
                Log.Error("Error AppPermitions (LoadReportGOConfigurations)!", e);
            }
            catch (Exception e)
            {
                _reportGO = false;
                Log.Error("Error AppPermitions (LoadReportGOConfigurations)!", e);
            }
        }
        /// <summary>
        /// Same parsing and failure rules as the other loaders; the log text names this loader so
        /// failures can be told apart.
        /// </summary>
        void LoadAllRolesAccessPermitions(string reportAllRoles)
        {
            try
            {
                if (Convert.ToBoolean(reportAllRoles))
                {
                    _allRolesAccess = true;
                }
            }
            catch (InvalidCastException e)
            {
                _allRolesAccess = false;
                Log.Error("Error AppPermitions (AllRolesAccessConfigurations)!", e);
            }
            catch (Exception e)
            {
                _allRolesAccess = false;
                Log.Error("Error AppPermitions (AllRolesAccessConfigurations)!", e);
            }
        }

        #endregion

    }
}
