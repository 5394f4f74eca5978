using System;
using Sce.PlayStation.HighLevel.UI;

namespace ObteVia
{
	/// <summary>
	/// Base of every scene: like CPDialog, it cleans itself when it hides.
	/// </summary>
	public class CPScene : Scene
	{
		public CPScene ()
		{
			this.Hiding += (sender, e) =>
				{
					Console.WriteLine ("*** " + this.GetType ().FullName + " hiding ***");
					Clean ();
					GC.Collect ();
				};
		}

		/// <summary>
		/// Unloads and disposes the images of the ImageBox children of RootWidget.
		/// </summary>
		protected void Clean ()
		{
			foreach (var child in this.RootWidget.Children) {
				if (child is ImageBox) {
					var imageBox = child as ImageBox;
					if (imageBox.Image != null) {
						imageBox.Image.UnloadFromCache ();
						imageBox.Image.Dispose ();
						imageBox.Image = null;
					}
				}
			}
		}
	}
}
