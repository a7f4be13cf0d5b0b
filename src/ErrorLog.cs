using UnityEngine;
using CI.HttpClient;
using Newtonsoft.Json;


/// <summary>
/// Crash report sent to the server. The field names become the JSON keys, so renaming one changes
/// the report format.
/// </summary>
public struct ErrorLog {
	public int code;
	public int version;
	/// <summary>
	/// Usually the exception or build data part of the log.
	/// </summary>
	public string msg;
	/// <summary>
	/// The stack trace from the the exception/build part of the log.
	/// </summary>
	public string trace;
	/// <summary>
	/// The console log - the full console dump from the built-in logger.
	/// </summary>
	public string console;
	/// <summary>
	/// The custom serialisation of the userdata object from UDM - 
	/// should match the server requirements and be formatted as such.
	/// </summary>
	public string userdata;
	public string build;
	public bool android;
	public string model;
	public string hacks_version;

	/// <summary>
	/// Arguments are taken in field order. Because msg, trace, console, userdata, build and model
	/// are all strings, swapping two of them still compiles without any error.
	/// </summary>
	public ErrorLog(int _code, int _version, string _msg, string _trace, string _console, string _userdata, 
		string _build, bool _android, string _model, string _hacks_ver){
		code = _code;			
		version = _version;		
		msg = _msg;	
		trace = _trace;			
		console = _console;		
		userdata = _userdata;	
		build = _build;			
		android = _android;
		model = _model;			
		hacks_version = _hacks_ver; 
	}
};
