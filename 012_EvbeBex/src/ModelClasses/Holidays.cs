/*
 * Downloads a holiday file on a background thread. The data is first written to tmp.xml in
 * dataBaseDir, then copied over holidays2.xml, and tmp.xml is deleted. Success and failure are
 * reported through the two delegates, which run on that background thread and not on the caller's.
 */
using System;
using System.Net;
using System.Threading;

namespace EvbeBex.ModelClasses
{
	public class Holidays
	{
		private Thread thread;
		private string holidaysUrl;
		private string dataBaseDir;

		public DownloadFinishedDelegate downloadFinished;
		public DownloadErrorDelegate downloadError;

		public void StartHolidayDownload(string holidaysUrl, string dataBaseDir)
		{
			this.holidaysUrl = holidaysUrl;
			this.dataBaseDir = dataBaseDir;
			thread = new Thread(DownloadHolidays);
			// A background thread does not keep the process alive if the application exits
			// mid-download.
			thread.IsBackground = true;
			thread.Start();
		}

		private void DownloadHolidays()
		{
			try
			{
				WebClient myWebClient = new WebClient();

				//Downloads the resource with the specified URI to a local file.
				myWebClient.DownloadFile(holidaysUrl, dataBaseDir + "\\tmp.xml");

				// Downloading to a temporary file first means a failed download leaves any
				// existing holidays2.xml unchanged.
				System.IO.File.Copy(dataBaseDir + "\\tmp.xml", dataBaseDir + "\\holidays2.xml", true);
				System.IO.File.Delete(dataBaseDir + "\\tmp.xml");

				if (downloadFinished != null)
					downloadFinished();
			}
			catch (WebException exc)
			{
				Debug.WriteLogLine(exc);
				if (downloadError != null)
					downloadError(exc.Message);
			}
			catch(ThreadAbortException)
			{
			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);
				// For failures other than WebException, the inner exception's message is reported
				// when one exists.
				if (downloadError != null)
					downloadError(ex.InnerException != null ? ex.InnerException.Message : ex.Message);
			}
		}
	}
}
