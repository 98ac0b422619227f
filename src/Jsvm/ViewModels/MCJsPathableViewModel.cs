/*
 * JavaScript view model for a service that keeps a list of folder paths. Script code can read the
 * paths through a callback, add paths picked in an open panel, remove one path, or clear them all;
 * failures are shown in a modal alert. Changes reported by the service's PathsChanged event are
 * pushed to script as FolderInfo arrays through onFoldersChanged. Statistics calls record button
 * clicks and the showing and hiding of the open panel.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using MonoMac.AppKit;
using MonoMac.Foundation;
using Util.JavaScript;
using Util.MonoMac.WebKit;
using Util.Scripting.JavaScript;
using Util.Statistics;
using LiteModel = McModel.LiteModel;

namespace MacCleaner2.Jsvm.ViewModels
{
	[JsClass("JsPathableViewModel")]
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
	internal class MCJsPathableViewModel : MCJsNodeBasedViewModel
	{
		CNJsDataEvent<FolderInfo[]> _onFoldersChanged;

		public MCJsPathableViewModel(ViewModelSwitchers.NodeBasedViewModelSwitcher switcher, LiteModel.IPathableService service, ViewModelType type)
			: base(switcher, (LiteModel.PluginService)service, type)
		{
			service.PathsChanged += this.ServicePathsChanged;
		}

		public LiteModel.IPathableService Service
		{
			get { return (LiteModel.IPathableService)base.Service; }
		}

		private void ServicePathsChanged(object sender, LiteModel.ServicePathsChangedEventArgs e)
		{
			// Each path is used as both display name and path.
			this.RaiseFoldersChanged(e.Paths.Select(x => new FolderInfo(x, x)).ToArray());
		}

		private void RaiseFoldersChanged(FolderInfo[] folders)
		{
			this._onFoldersChanged.Raise(folders);
		}

		/// <summary>
		/// Derived view models can override this to allow file selection; by default the panel
		/// offers directories only.
		/// </summary>
		protected virtual bool CanChooseFiles
		{ 
			get { return false; }
		}

		[JsMethod("getPaths:")]
		async void Js_GetPaths([JsParameter("callback(folders)", typeof(Action<string>))] NSObject nsCallback)
		{
			// An undefined callback ends the call without querying the service.
			if(!this.VerifyDefined(nsCallback, "nsCallback")) return;

			var callback = this.MakeAction<NSString>(nsCallback);
			if(callback == null) return;

			var paths = await this.Service.GetPathsAsync();
			// The callback receives one JSON string holding the FolderInfo array, not the array
			// itself.
			callback((NSString)JsonHelper.MakeJson(paths.Select(x => new FolderInfo(x, x)).ToArray()));
		}

		[JsMethod("allowRescan", ReturnType = typeof(bool))]
		NSNumber Js_AllowRescan()
		{
			return this.Switcher.IsRescanAllowed(this);
		}

		[JsMethod("addPath")]
		void Js_AddPath()
		{
			this.App.StatisticsHelper.OnButtonClicked(MainWindowButton.AddPath);
			GUILogger.JsCall("addPath");

			var window = NSApplication.SharedApplication.MainWindow;
			if(window == null) return;

			// Multiple selection is allowed, so one confirmation can add several paths in a single
			// AddPathsAsync call.
			var openPanel = new NSOpenPanel
			{
				CanChooseFiles = this.CanChooseFiles,
				CanChooseDirectories = true,
				AllowsMultipleSelection = true,
			};

			this.App.StatisticsHelper.OnSecondaryWindowShown(SecondaryWindow.OpenPanel.ToString());

			openPanel.BeginSheet(
				window, async result =>
				{
					// Cancelling records its own click and the panel close, then returns without
					// touching the service.
					if(result == (int)NSPanelButtonType.Cancel)
					{
						this.App.StatisticsHelper.OnButtonClicked(MainWindowButton.CancelAddingPath);
						this.App.StatisticsHelper.OnSecondaryWindowHidden(SecondaryWindow.OpenPanel.ToString());
						return;
					}

					this.App.StatisticsHelper.OnButtonClicked(MainWindowButton.OkAddingPath);
						
					// Selected URLs are reduced to file system paths before they are passed to the
					// service.
					var paths = openPanel.Urls.Select(url => url.Path).ToArray();
					var ok = await this.Service.AddPathsAsync(paths);
					if(!ok)
					{
						using(var alert = new NSAlert {MessageText = "Can't add folder"})
							alert.RunModal();
					}

					// Recorded only after any failure alert has been dismissed, because RunModal
					// blocks until then.
					this.App.StatisticsHelper.OnSecondaryWindowHidden(SecondaryWindow.OpenPanel.ToString());
				});
		}

		[JsMethod("removePath:")]
		async void Js_RemovePath([JsParameter("path", typeof(NSString))] NSObject path)
		{
			// The click is counted before validation, so empty requests are counted too.
			this.App.StatisticsHelper.OnButtonClicked(MainWindowButton.RemovePath);
			GUILogger.JsCall("removePath");

			// A null, empty or whitespace-only path, such as "  ", is reported through NotifyError
			// and never reaches the service.
			if(path == null || string.IsNullOrWhiteSpace(path.ToString()))
			{
				this.NotifyError("Parameter path not specified or empty.");
				return;
			}

			var pathString = path.ToString();

			var ok = await this.Service.RemovePathAsync(pathString);
			if(!ok)
			{
				using(var alert = new NSAlert {MessageText = "Can't remove folder: " + pathString})
					alert.RunModal();
			}
		}

		[JsMethod("clearPaths")]
		async void Js_ClearPaths()
		{
			GUILogger.JsCall("clearPaths");

			var ok = await this.Service.ClearPathsAsync();
			if(!ok)
			{
				using(var alert = new NSAlert {MessageText = "Can't clear folders."})
					alert.RunModal();
			}
		}

		[JsEvent("onFoldersChanged")]
		[Connect("onFoldersChanged")]
		CNJsDataEvent<FolderInfo[]> Js_OnFoldersChanged
		{
			// The field is passed by reference so the helper can create the event on first access
			// and keep it for RaiseFoldersChanged.
			get { return this.GetOrCreateDataEvent(ref this._onFoldersChanged); }
		}
	}
}
