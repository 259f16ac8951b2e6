// Stand-ins for outside plugins: the native pop-ups plugin (a dialog is printed with numbered
// buttons and stays open until the host presses one; a toast is printed), the Standard Assets
// blur (only its enabled flag is touched) and Android's Java bridge (the calls on an intent are
// recorded; the activity's startActivity prints the intent, as the share sheet would show it).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TheNextFlow.UnityPlugins
{
    public static class MobileNativePopups
    {
        internal static Action[] open;

        public static void OpenAlertDialog(string title, string message, string accept, string cancel, Action onAccept, Action onCancel) =>
            Open(title, message, new[] { accept, cancel }, onAccept, onCancel);

        public static void OpenAlertDialog(string title, string message, string accept, string neutral, string cancel,
            Action onAccept, Action onNeutral, Action onCancel) =>
            Open(title, message, new[] { accept, neutral, cancel }, onAccept, onNeutral, onCancel);

        static void Open(string title, string message, string[] buttons, params Action[] actions)
        {
            Engine.Print("dialog \"" + title + "\": " + message + " " + string.Join(" ", buttons.Select((b, i) => "[" + (i + 1) + "] " + b)));
            open = actions;
        }

        /// <summary>The host presses button number (from 1) of the open dialog, which closes it.</summary>
        public static bool Press(int number)
        {
            if (open is null || number < 1 || number > open.Length) return false;
            var action = open[number - 1];
            open = null;
            action();
            return true;
        }
    }

    public static class AndroidNativePopups
    {
        public enum ToastDuration { Short, Long }

        public static void OpenToast(string message, ToastDuration duration) => Engine.Print("toast " + message);
    }
}

namespace UnityStandardAssets.ImageEffects
{
    /// <summary>
    /// An empty body: nothing is blurred, unlike Standard Assets' BlurOptimized, which blurs the
    /// camera's image while enabled.
    /// </summary>
    public class BlurOptimized : Behaviour { }
}

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        readonly string className;
        readonly string value;
        readonly Dictionary<string, object> extras = new Dictionary<string, object>();
        string action, type;

        public AndroidJavaObject(string className) : this(className, null) { }

        internal AndroidJavaObject(string className, string value)
        {
            this.className = className;
            this.value = value;
        }

        public T Call<T>(string methodName, params object[] args)
        {
            if (methodName == "setAction") action = (string)args[0];
            else if (methodName == "setType") type = (string)args[0];
            else if (methodName == "putExtra") extras[(string)args[0]] = args[1];
            // Every Call<T> returns this object and only records setAction, setType and putExtra;
            // Unity's AndroidJavaObject calls the Java method and returns its result.
            return (T)(object)this;
        }

        public void Call(string methodName, params object[] args)
        {
            if (className == "android.app.Activity" && methodName == "startActivity" && args[0] is AndroidJavaObject intent)
                Engine.Print("share " + intent.action + " " + intent.type + " " + string.Join(", ", intent.extras.Select(p => p.Key + "=" + p.Value)));
        }

        public T CallStatic<T>(string methodName, params object[] args) =>
            (T)(object)new AndroidJavaObject(className, methodName == "parse" ? (string)args[0] : null);

        public T GetStatic<T>(string fieldName)
        {
            if (typeof(T) == typeof(string)) return (T)(object)Constants[fieldName];
            return (T)(object)new AndroidJavaObject("android.app.Activity");
        }

        static readonly Dictionary<string, string> Constants = new Dictionary<string, string>
        {
            ["ACTION_SEND"] = "android.intent.action.SEND",
            ["EXTRA_STREAM"] = "android.intent.extra.STREAM",
            ["EXTRA_TEXT"] = "android.intent.extra.TEXT",
            ["EXTRA_SUBJECT"] = "android.intent.extra.SUBJECT",
        };

        public override string ToString() => value ?? className;
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
