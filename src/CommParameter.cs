/*
 * Static build and connection settings: version numbers, a debug switch, a packaged-assets path,
 * server endpoints and a language code.
 */
using UnityEngine;

public class CommParameter{
		public CommParameter(){}
		public static string bundleVersion = "1.0.8";
		//Bundle版本号
		public static int bundleVersionCode = 9;//资源包的版本号
		public static bool debug = false; // 调试模式开关
		
		public static readonly string PathURL = "jar:file://" + Application.dataPath + "!/assets";

		/// <summary>
		/// Built once during static initialization from the two version fields declared above it,
		/// giving "1.0.8_9"; changing those fields later does not update it.
		/// </summary>
		public static string ServerName = bundleVersion + "_" + bundleVersionCode;//当前测试服务端标识

		
		public static string ServerResouseIP =  "http://203.0.113.10:8686/master";	//公司资源服务器地址
		
		public static string ServerIP = "http://203.0.113.10:5555/master";//公司服务器登录地址
		
		public static string ServerMasterIP = "http://203.0.113.10:5555/master";
		
		public static string ServerIPSELF = "http://203.0.113.10:5555/uc/football";
		
		public static string International = "en"; // zh,en
		
		
}
