using System;
using ObteVia;
using Sce.PlayStation.HighLevel.UI;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Core.Audio;

namespace ObteVia
{
	/// <summary>
	/// To be extended.
	/// </summary>
	public class CPDialog : Dialog
	{
		public CPDialog ()
		{
			BindUnload ();
			SetSizeOnShowing ();
		}

		/// <summary>
		/// Passing false for enableSetSize leaves the size to the subclass.
		/// </summary>
		public CPDialog (Effect showEffect, Effect hideEffect, bool enableSetSize = true)
			: base(showEffect, hideEffect)
		{
			BindUnload ();
			if (enableSetSize) {
				SetSizeOnShowing ();
			}
		}

		private void SetSizeOnShowing ()
		{
			this.Showing += (sender, e) =>
				{
					// Sizing at Showing sets the dialog to 60% by 80% of the screen each time it
					// opens.
					this.Width = App.Width * 0.6f;
					this.Height = App.Height * 0.8f;
				};
		}

		private void BindUnload ()
		{
			// Every hide disposes the dialog once its hide effect has finished, so an instance cannot
			// be shown again after hiding.
			this.Hidden += (sender, e) =>
				{
					Console.WriteLine ("*** " + this.GetType ().FullName + " hiding ***");
					Clean ();
					GC.Collect ();
				};
		}

		/// <summary>
		/// Clean this dialog from memory
		/// </summary>
		protected void Clean ()
		{
			// Only direct ImageBox children are unloaded; nested images are not reached.
			foreach (var child in this.Children) {
				if (child is ImageBox) {
					var imageBox = child as ImageBox;
					if (imageBox.Image != null) {
						// The image is dropped from the cache before disposal so later loads read
						// the file again.
						imageBox.Image.UnloadFromCache ();
						Console.WriteLine ("unload image:" + imageBox.Image.FilePath);
						imageBox.Image.Dispose ();
						imageBox.Image = null;
					}
				}
			}
			this.Dispose ();
		}
	}
}
