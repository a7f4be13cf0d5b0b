/*
 * Static entry point for image sharing. ShareLocalImage picks a provider for the platform, checks
 * that it is ready and forwards the request, reporting early failures through the same callback
 * the provider would use. The test helpers copy a bundled image from streaming assets into
 * persistent storage and share it, logging the outcome.
 */
using System;
using System.IO;
using System.Threading;
using UnityEngine;

namespace Talbefen.Extensions.Social
{
	public static class ShareProvider
	{
		private static Action <ShareResult, string> cpd;

		/// <summary>
		/// Creates a new provider on every call. It returns false with InvalidProvider for an
		/// unsupported platform and with LogInError when the provider is not ready; otherwise it
		/// passes back the provider's own return value.
		/// </summary>
		public static bool ShareLocalImage (SharePlatform targetPlatform, string filePath, string fileDisplayName, string message, string hashTag, Action <ShareResult, string> resultCallback)
		{
			IShareProvider provider = null;
			
			switch (targetPlatform)
			{
				case SharePlatform.Facebook:
					provider = new ShareProviderFacebook();
					break;

				case SharePlatform.Twitter:
					provider = new ShareProviderTwitterUnity();
					break;

				case SharePlatform.Instagram:
					provider = new ShareProviderInstagram();
					break;

				default:
					provider = null;
					break;

			}

			if (provider == null)
			{
				TriggerCallback(ShareResult.InvalidProvider, string.Format("{0} share platform not implemented", targetPlatform), resultCallback);

				return false;
			}

			// The Twitter provider reports ready only with an existing session, so requests routed
			// through here never take its log-in branch.
			if (provider.IsLoggedInForShare)
			{
				return provider.ShareLocalImage(filePath, fileDisplayName, message, hashTag, resultCallback);
			}


			TriggerCallback(ShareResult.LogInError, string.Format("ShareProviderUser not logged in"), resultCallback);


			return false;
		}

		/// <summary>
		/// A null callback is allowed, and the result is then dropped.
		/// </summary>
		private static void TriggerCallback(ShareResult shareResult, string message, Action<ShareResult, string> resultCallback)
		{

			if (resultCallback != null)
			{
				resultCallback(shareResult, message);
			}
		}

		/// <summary>
		/// Calls the same static Java method twice, once through an instance and once through the
		/// class, and logs both results; exceptions are logged, not rethrown.
		/// </summary>
		public static void TestFacebookShare()
		{
			try
			{
				AndroidJavaObject shareObject = new AndroidJavaObject("com.talbefenplay.unityextensions.FacebookImageSharer");

				string message = shareObject.CallStatic<string>("getMessage");

				Debug.LogFormat("Result from Android AAR:{0}", message);

				AndroidJavaClass javaClass = new AndroidJavaClass("com.talbefenplay.unityextensions.FacebookImageSharer");

				string message2 = javaClass.CallStatic<string>("getMessage");

				Debug.LogFormat("Result from Android AAR:{0}", message2);

			}
			catch (Exception exception)
			{
				Debug.LogException(exception);
			}
		}

		public static void TestImageShare(SharePlatform sharePlatform)
		{
			Debug.LogFormat("Running {0} share test", sharePlatform);

			string testImageFileName = "testimage.png";

			string testFilePath = Application.streamingAssetsPath + "/" + testImageFileName;
			string testToLocation = Application.persistentDataPath + "/" + testImageFileName;

			if (!CopyTestFile(testFilePath, testToLocation))
			{
				return;
			}

			ShareLocalImage(sharePlatform, testToLocation, testImageFileName, "This is a test image from CatCafe", "#furistas", delegate(ShareResult result, string message) {
				Debug.LogFormat("Share image result = {0}, with message {1}", result, message);
			});
		}

		/// <summary>
		/// Blocks the calling thread, polling every 500 ms, until the load finishes. It logs and
		/// returns false if nothing loaded or the write fails, and it overwrites any existing
		/// destination file.
		/// </summary>
		private static bool CopyTestFile(string sourceFile, string destFile)
		{
			try
			{
				WWW www = new WWW(sourceFile);
				while (!www.isDone)
				{
					Thread.Sleep(500);
				}

				// A failed load leaves no bytes; nothing is written then.
				if (www.bytes.Length == 0)
				{
					throw new IOException("Nothing loaded");
				}
				
				using (FileStream sw = new FileStream(destFile, FileMode.Create))
				{
					sw.Write(www.bytes, 0, www.bytes.Length);
				}
				
				Debug.LogFormat("Success copying file from {0} ==> {1}", sourceFile, destFile);
				
				return true;
			}
			catch (Exception exception)
			{
				Debug.LogFormat("Failed to copy file from {0} ==> {1}\n{2}", sourceFile, destFile, exception.Message);
			}
			return false;
		}
	}
}
