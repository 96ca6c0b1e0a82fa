/*
 * Reads and writes single typed values in named Android SharedPreferences files, always opened in
 * private mode. Each call opens the file again; the class keeps no state of its own apart from its
 * log tag. Getters return the caller's default when the key is absent, and also when any exception
 * is thrown, after logging the message and stack trace at debug level. Setters put one value and
 * commit it, with no exception handling, so failures reach the caller.
 */
using System;

using Android.Content;
using Android.Content.PM;
using Android.Util;

namespace NorleRio.Utils
{
    public class SharedPreferencesManager
    {
        /// <summary>
        /// The private constructor stops instances from being created, since every member is
        /// static.
        /// </summary>
        private SharedPreferencesManager()
        {
        }

        /// <summary>
        /// Log tag for the debug messages written when a getter catches an exception.
        /// </summary>
        const string Tag = "NorleRio";

        public static bool GetGlobalPrefsBool(Context context, string nameOfPreferenceFile, string key, bool defValue)
        {
        	// A key stored under a different type, such as a string read with GetBoolean, makes
        	// Android throw a cast exception; it is caught here and defValue is returned.
        	try {
		        return context.GetSharedPreferences(nameOfPreferenceFile, FileCreationMode.Private).GetBoolean(key, defValue);
			} catch (Exception e) {
				Log.Debug(Tag, e.Message + " - " + e.StackTrace);
				return defValue;
			}
        }

        public static int GetGlobalPrefsInt(Context context, string nameOfPreferenceFile, string key, int defValue)
        {
        	try {
		        return context.GetSharedPreferences(nameOfPreferenceFile, FileCreationMode.Private).GetInt(key, defValue);
			} catch (Exception e) {
				Log.Debug(Tag, e.Message + " - " + e.StackTrace);
				return defValue;
			}
        }
        
        public static long GetGlobalPrefsLong(Context context, string nameOfPreferenceFile, string key, long defValue)
        {
        	try {
		        return context.GetSharedPreferences(nameOfPreferenceFile, FileCreationMode.Private).GetLong(key, defValue);
			} catch (Exception e) {
				Log.Debug(Tag, e.Message + " - " + e.StackTrace);
				return defValue;
			}
        }

        public static float GetGlobalPrefsFloat(Context context, string nameOfPreferenceFile, string key, float defValue)
        {
        	try {
		        return context.GetSharedPreferences(nameOfPreferenceFile, FileCreationMode.Private).GetFloat(key, defValue);
			} catch (Exception e) {
				Log.Debug(Tag, e.Message + " - " + e.StackTrace);
				return defValue;
			}
        }

        public static string GetGlobalPrefsString(Context context, string nameOfPreferenceFile, string key, string defValue)
        {
        	try {
		        return context.GetSharedPreferences(nameOfPreferenceFile, FileCreationMode.Private).GetString(key, defValue);
			} catch (Exception e) {
				Log.Debug(Tag, e.Message + " - " + e.StackTrace);
				return defValue;
			}
        }

        public static void SetGlobalPrefsBool(Context context, string nameOfPreferenceFile, string key, bool value)
        {
            // Commit writes to storage synchronously before returning, so calling this from the UI
            // thread blocks on file I/O.
            context.GetSharedPreferences(nameOfPreferenceFile, FileCreationMode.Private).Edit().PutBoolean(key, value).Commit();
        }

        public static void SetGlobalPrefsInt(Context context, string nameOfPreferenceFile, string key, int value)
        {
            context.GetSharedPreferences(nameOfPreferenceFile, FileCreationMode.Private).Edit().PutInt(key, value).Commit();
        }
        
        public static void SetGlobalPrefsLong(Context context, string nameOfPreferenceFile, string key, long value)
        {
            context.GetSharedPreferences(nameOfPreferenceFile, FileCreationMode.Private).Edit().PutLong(key, value).Commit();
        }

        public static void SetGlobalPrefsFloat(Context context, string nameOfPreferenceFile, string key, float value)
        {
            context.GetSharedPreferences(nameOfPreferenceFile, FileCreationMode.Private).Edit().PutFloat(key, value).Commit();
        }

        public static void SetGlobalPrefsString(Context context, string nameOfPreferenceFile, string key, string value)
        {
            // Each setter opens its own editor, so writing three keys through these methods makes
            // three separate commits rather than one.
            context.GetSharedPreferences(nameOfPreferenceFile, FileCreationMode.Private).Edit().PutString(key, value).Commit();
        }
    }
}
