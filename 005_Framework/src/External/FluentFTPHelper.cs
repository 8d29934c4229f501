/*
 * Creates an FtpClient for the host and port, sets the credentials, runs FluentFTP auto-detection
 * and connects with the first detected profile, returning a client that is already connected.
 */
using System.Net;
using FluentFTP;
using FluentFTP.Client.BaseClient;
using FluentFTP.Model.Functions;

namespace Framework.External;

/// <summary>
/// This is an FTP client based on FluentFTP library.
/// Extends it with some capabilities, like AutoConnect
/// </summary>
public static class FluentFTPHelper {



	public static FtpClient GetClient(string url, string username, string password,int port=0) {
		FtpClient rtn = new FtpClient(url, port);
		rtn.Credentials = new NetworkCredential(username, password);
		var profiles = rtn.AutoDetect(new FtpAutoDetectConfig());
		rtn.Connect(profiles.FirstOrDefault());
		return rtn;
	}




}
