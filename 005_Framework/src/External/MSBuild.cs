/*
 * Runs MSBuild on a background worker for a solution or project, optionally publishing with a
 * profile into a fresh folder. Each build first runs IncreaseVersion, which rewrites version
 * elements in the project file and publish profile from the publish time. StartBuild then composes
 * the command line, launches MSBuild with both output streams redirected and passes each line
 * through ReportProgress. Build queues StartBuild on the worker; StartBuild can also be called
 * directly to get the collected output.
 */
using System.Data;
using System.Xml;
using Framework.Functions;

namespace Framework.External;

public class MSBuild : System.ComponentModel.BackgroundWorker {
	private string _solutionFilename;
	public const string SOLUTION_PLACEHOLDER = "<All>";
	public const string SOLUTION_VALUE = "Build";
	public const string CLEAN_PLACEHOLDER = "<Clean>";
	public const string CLEAN_VALUE = "Clean";
	public const string PROPERTIES_CONFIGURATION = "Configuration";
	public const string PROPERTIES_PLATFORM = "Platform";
	public const string PROPERTIES_SEPARATOR = "|";
	private string _publishProfileFilename;
	private bool _increaseVersion;
	private string _projectFilename;
	private string _publishPath;
	private string _arguments;
	private DateTime? _publishDate;
	/// <summary>
	/// WorkerReportsProgress must be true or ReportProgress in StartBuild throws; StartBuild's
	/// returned text is dropped here, and an exception it throws surfaces as the Error of
	/// RunWorkerCompleted.
	/// </summary>
	public MSBuild() {
		WorkerReportsProgress = true;
		this.DoWork += (s, e) => {
			StartBuild();
		};
	}

	/// <summary>
	/// Used when the caller supplies the MSBuild arguments; StartBuild then places only the quoted
	/// project path before them.
	/// </summary>
	public MSBuild(string projectFilename,string arguments, bool increaseVersion = true, DateTime? publishDate = null):this() {
		_increaseVersion = increaseVersion;
		_projectFilename = projectFilename;
		_arguments = arguments;
		_publishDate = publishDate;
	}

	public MSBuild(string solutionFilename, bool increaseVersion = true, string publishProfileFilename = null,string projectFilename=null, string publishPath=null) : this() {
		_solutionFilename = solutionFilename;
		this._publishProfileFilename = publishProfileFilename;
		_increaseVersion = increaseVersion;
		_projectFilename = projectFilename;
		_publishPath = publishPath;
	}

	/// <summary>
	/// Calling this again while the worker is still busy throws InvalidOperationException.
	/// </summary>
	public void Build() {
		RunWorkerAsync();
	}

	public string StartBuild() {
		string rtn = string.Empty;
		// Versions are written first, so the project files change even when MSBuild is then not
		// found.
		IncreaseVersion();
		string buildPath = GenericFunctions.GetMSBuildPath();
		if (string.IsNullOrEmpty(buildPath)) {
			throw new FileNotFoundException("MSBuild.exe was not found. Install Visual Studio or the Visual Studio Build Tools (with the MSBuild component).");
		}
		string arguments = _arguments;
		if (string.IsNullOrEmpty(_arguments)) {
			// Without a profile this is a Debug build of the solution; with one, a Release build
			// with DeployOnBuild that prefers the project over the solution and passes only the
			// profile's file name, e.g. Folder.pubxml becomes PublishProfile=Folder.
			if (string.IsNullOrEmpty(_publishProfileFilename)) {
				arguments = $"\"{_solutionFilename}\" /P:Configuration=Debug ";
			} else {
				string solution = string.IsNullOrEmpty(_projectFilename) ? _solutionFilename : _projectFilename;
				arguments = $"\"{solution}\" /P:Configuration=Release " +
						  $"/p:DeployOnBuild=true " +
						  $"/p:PublishProfile={Path.GetFileNameWithoutExtension(_publishProfileFilename)} ";
			}
			// The publish folder is deleted recursively and recreated, so it holds only this
			// build's output.
			if (!string.IsNullOrEmpty(_publishPath)) {
				if (Directory.Exists(_publishPath)) {
					Directory.Delete(_publishPath, true);
				}
				Directory.CreateDirectory(_publishPath);
				arguments += " /p:PublishDir=\"" + _publishPath + "\"";
			}
		} else {
			arguments = "\"" + _projectFilename + "\" " + _arguments;
		}
		using var process = new System.Diagnostics.Process {
			StartInfo = new System.Diagnostics.ProcessStartInfo {
				FileName = buildPath,
				Arguments = arguments,
				UseShellExecute = false,
				RedirectStandardOutput = true,
				RedirectStandardError = true,
				CreateNoWindow = true
			}
		};
		var output = new System.Text.StringBuilder();
		// The two stream events can fire on different threads, hence the lock; a null line marks
		// the end of a stream.
		void OnLine(string line) {
			if (line is null) return;
			lock (output) output.AppendLine(line);
			this.ReportProgress(0, line); // send live lines to UI
		}
		process.OutputDataReceived += (s, e) => OnLine(e.Data);
		process.ErrorDataReceived += (s, e) => OnLine(e.Data);
		process.Start();
		process.BeginOutputReadLine();
		process.BeginErrorReadLine();
		// The parameterless WaitForExit also waits for the redirected streams to drain, so the
		// output is complete before it is read.
		process.WaitForExit();
		rtn = output.ToString();
		// rtn was already taken, so the exit-code line reaches progress listeners but not the
		// returned text.
		if (process.ExitCode != 0) {
			OnLine($"MSBuild exited with code {process.ExitCode}.");
		}
		return rtn;
	}

	/// <summary>
	/// Only the first PropertyGroup of the first Project element is edited; with the time 14:05,
	/// Version and DacVersion end in .1405, ApplicationRevision is 1405, and ApplicationVersion
	/// ends in a literal .*.
	/// </summary>
	private void IncreaseVersion() {
		if (!_increaseVersion) { return; }
		XmlDocument projectSolution = new XmlDocument();
		if (string.IsNullOrEmpty(_projectFilename)) {
			projectSolution.Load(_solutionFilename);
		} else {
			projectSolution.Load(_projectFilename);
		}
		DateTime newVersion = _publishDate ?? DateTime.Now;
		XmlElement projectElement = projectSolution.GetElementsByTagName("Project").Cast<XmlElement>().FirstOrDefault();
		XmlElement propertyGroupElement = projectElement.GetElementsByTagName("PropertyGroup").Cast<XmlElement>().FirstOrDefault();
		XmlElement dacVersionElement = propertyGroupElement.GetElementsByTagName("DacVersion").Cast<XmlElement>().FirstOrDefault();
		XmlElement versionElement = propertyGroupElement.GetElementsByTagName("Version").Cast<XmlElement>().FirstOrDefault();
		XmlElement appVersionElement = propertyGroupElement.GetElementsByTagName("ApplicationVersion").Cast<XmlElement>().FirstOrDefault();
		XmlElement appRevisionElement = propertyGroupElement.GetElementsByTagName("ApplicationRevision").Cast<XmlElement>().FirstOrDefault();

		if (dacVersionElement != null) { dacVersionElement.InnerText = newVersion.ToString("yy.MM.dd.HHmm"); }
		if (versionElement != null) { versionElement.InnerText = newVersion.ToString("yy.MM.dd.HHmm"); }
		if (appVersionElement != null) { appVersionElement.InnerText = newVersion.ToString("yy.MM.dd.*"); }
		if (appRevisionElement != null) { appRevisionElement.InnerText = newVersion.ToString("HHmm"); }
		if (string.IsNullOrEmpty(_projectFilename)) {
			projectSolution.Save(_solutionFilename);
		}else {
			projectSolution.Save(_projectFilename);
		}
		if (string.IsNullOrEmpty(_publishProfileFilename)) {return;} // Exit if no publish profile is set

		// The publish profile gets ApplicationVersion and ApplicationRevision from the same
		// timestamp, so both files agree.
		projectSolution = new XmlDocument();
		projectSolution.Load(_publishProfileFilename);
		projectElement = projectSolution.GetElementsByTagName("Project").Cast<XmlElement>().FirstOrDefault();
		propertyGroupElement = projectElement.GetElementsByTagName("PropertyGroup").Cast<XmlElement>().FirstOrDefault();

		appVersionElement = propertyGroupElement.GetElementsByTagName("ApplicationVersion").Cast<XmlElement>().FirstOrDefault();
		appRevisionElement = propertyGroupElement.GetElementsByTagName("ApplicationRevision").Cast<XmlElement>().FirstOrDefault();
		if (appVersionElement != null) { appVersionElement.InnerText = newVersion.ToString("yy.MM.dd.*"); }
		if (appRevisionElement != null) { appRevisionElement.InnerText = newVersion.ToString("HHmm"); }
		projectSolution.Save(_publishProfileFilename);
	}
}
