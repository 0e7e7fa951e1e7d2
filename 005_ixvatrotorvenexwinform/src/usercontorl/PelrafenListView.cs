/*
 * Abstract base for list-view user controls. It declares the notification events and the virtual
 * data-loading, search and grid members that subclasses override, and its constructor turns on
 * buffered user painting.
 */
using ixvatro.torvenex.winform.component;
using System;
using System.Windows.Forms;
using Telerik.WinControls.UI;

namespace ixvatro.torvenex.winform.usercontorl
{
	[Serializable]
	public abstract class PelrafenListView : UserControl
	{
		public virtual event PelrafenDelegate.NotifyOpentTabHandler OpentTabEvent;
		public virtual event PelrafenDelegate.NotifySearchCompleteHandler SearchCompleteEvent;
		public virtual event PelrafenDelegate.NotifyTransmissionTaskCompleteHandler TransmissionTaskCompleteEvent;
		public virtual event PelrafenDelegate.NotifyOfflineTransmissionTaskCompleteHandler OfflineTransmissionTaskEvent;
		public PelrafenListView()
		{
			// UserPaint with AllPaintingInWmPaint and OptimizedDoubleBuffer makes the control
			// paint itself in one buffered pass, which cuts flicker; a transparent back colour
			// also needs UserPaint.
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.DoubleBuffer, true);
			SetStyle(ControlStyles.ResizeRedraw, true);
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
		}

        /// <summary>
        /// Both overloads are empty here, so calling them on a subclass that does not override them
        /// does nothing.
        /// </summary>
        public virtual void LoadData(bool isUploading){ }
        public virtual void LoadData() { }
        public virtual long  CurrentFolderId{get;set;}

		public virtual long ShareId { get; set; }

		public virtual bool IsLoadingData { get; set; }

		public virtual bool IsSearchModel { get; set;}

		public virtual long SearchKeyFileId { get; set; }

		public virtual String SearchKey { get; set; }

		/// <summary>
		/// This property is not virtual, unlike the others, so subclasses cannot override it.
		/// </summary>
		public bool CurrentListView { get; set; }

		public virtual bool IsRefresh { get; set; }


		public virtual RadGridView GridView { get; set; }

		public virtual void GridViewSelectedItems()
		{
		}
    }
}
