/*
 * Editor-only build helpers for iOS. Start builds the start scene as an iOS development player,
 * and ChangeXcodePlist edits the generated Info.plist after every build.
 */
using UnityEditor;
using UnityEditor.iOS.Xcode;
using UnityEditor.Callbacks;
using System.IO;
using System;

public class iOSBuid
{
    static void Start()
    {
        Console.WriteLine("Unity project path:" + Environment.CommandLine);

        // Sends Console output to standard output so the log appears on the command line.
        Console.SetOut(new StreamWriter(Console.OpenStandardOutput()));

        string[] arguments = Environment.GetCommandLineArgs();

        // The output path is read from index 5 of the command-line arguments, so the caller must
        // place it there.
        BuildPipeline.BuildPlayer(new string[] { "Assets/start.unity" }, arguments[5], BuildTarget.iOS, BuildOptions.Development);
    }

    /// <summary>
    /// Unity calls this after each build; non-iOS targets are left untouched.
    /// </summary>
    [PostProcessBuild]
    public static void ChangeXcodePlist(BuildTarget buildTarget, string pathToBuiltProject)
    {
        if (buildTarget == BuildTarget.iOS) {

            // Get plist
            string plistPath = Path.Combine(pathToBuiltProject, "Info.plist");
            PlistDocument plist = new PlistDocument();
            plist.ReadFromString(File.ReadAllText(plistPath));

            // Get root
            PlistElementDict rootDict = plist.root;

            // Set LSApplicationQueriesSchemes in Xcode plist
            var schemesKey = "LSApplicationQueriesSchemes";
            // CreateArray puts a new array under this key, so only the schemes listed here end up
            // in it.
            var schemes = rootDict.CreateArray(schemesKey);
            // Entries are separated by a comma followed by a space.
            foreach (string scheme in "sinaweibohdsso, sinaweibo, mqq, wtloginmqq2, weixin, wechat".Split(new string[] { ", " }, StringSplitOptions.None))
            {
                schemes.AddString(scheme);
            }

            var frameDurationKey = "CADisableMinimumFrameDurationOnPhone";
            rootDict.SetBoolean(frameDurationKey, true);

            var httpKey = "NSAppTransportSecurity";
            // A new dictionary is placed under this key, holding only the two booleans below.
            var dic = rootDict.CreateDict(httpKey);
            dic.SetBoolean("NSAllowsArbitraryLoads", true);
            dic.SetBoolean("NSAllowsArbitraryLoadsirWebContent", true);

            // Writes the edited plist back over the original file.
            plist.WriteToFile(plistPath);
        }
    }
}
