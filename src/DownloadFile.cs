/*
 * Wraps one Unity WWW request for a file under a fixed base URL and writes its bytes into
 * Application.temporaryCachePath. Callers start a request with DownloadFileStart, poll isDone,
 * progress and isError, then call SaveDownloadFile. A failed write sets a flag that isSaveError
 * reports.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Text;
using System;

public class DownloadFile {
    private WWW download_data;
	private bool save_flag;
	private bool save_error;
	private string base_url = "http://cache.label.example/artist_r/data/";
    private string username = string.Empty;
    private string passwd = string.Empty;
	
	public DownloadFile( ){
	}
	
	public string GetDownloadFilePath(string file_name){
       string url = base_url + file_name;
		return url;
	}
	
	public void DownloadFileStart(string file_name){
       string url = GetDownloadFilePath(file_name);
        // When both credentials are non-empty, the request carries form data, which makes WWW send
        // a POST, plus a Basic Authorization header holding the base64 of "user:pass"; otherwise
        // it is a plain GET.
        if (username.Length > 0 && passwd.Length > 0) {
            WWWForm form = new WWWForm();
            form.AddField("name", "value");
            Hashtable headers = new Hashtable();
            headers.Add("Authorization",
                "Basic " + Convert.ToBase64String(
                Encoding.ASCII.GetBytes(username + ":" + passwd)));
            download_data = new WWW(url, form.data, headers);
        }
        else {
            download_data = new WWW(url);
        }
		// Cleared so that the new download can be saved once.
		save_flag = false;
    }

	public bool isDone(){
		 return download_data.isDone;
	}
	
	public float progress(){
      return download_data.progress;
    }
    
    public bool isError(){
		return ( download_data.error != null );
	}
	
	public bool isSaveError(){
		return save_error;
    }
	
	public bool SaveDownloadFile(string save_file_name){
		// Writes at most once per download; later calls return the stored result. After a
		// successful write the WWW is disposed, so its bytes are no longer read from it.
		if( isDone() && !save_flag ){
			string file_path = Application.temporaryCachePath + "/" + save_file_name;
			try
			{
			File.WriteAllBytes(file_path, download_data.bytes);
			}catch
			{
				// Nothing in this class clears save_error, so it stays set for the life of the
				// object.
				save_error = true;
				return false;
			}
			download_data.Dispose();
			save_flag = true;
		}
		return save_flag;
	}
	
	public bool isExistsFile(string save_file_name){
		string file_path = Application.temporaryCachePath + "/" + save_file_name;
		return File.Exists(file_path);
	}
}
