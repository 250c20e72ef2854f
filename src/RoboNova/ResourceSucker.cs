/*
 * Loads images and streams embedded in the executing assembly, looking each name up under the
 * "Robonova.Media." prefix. The Assembly is fetched once and kept in a static field, and an
 * unknown name throws ResourceNotFound.
 */
using System;
using System.Reflection;
using System.IO;
using System.Drawing;
using System.Collections;

namespace RoboNova
{
	public class ResourceSucker
	{
		static ArrayList images = null;
		static Assembly thisExe = null;
		public ResourceSucker()
		{
		}
		public static Bitmap getBMP( string name ) 
		{
			if( thisExe == null )
				thisExe = System.Reflection.Assembly.GetExecutingAssembly();
			Stream strm = thisExe.GetManifestResourceStream("Robonova.Media."+name);
			
			if( strm == null )
				throw new ResourceNotFound( "no Resource" );

			System.Drawing.Image img = System.Drawing.Bitmap.FromStream(strm);
			// The copy no longer depends on the resource stream that FromStream needs kept open,
			// so both are released.
			Bitmap copy = new Bitmap(img);
			img.Dispose();
			strm.Close();
			return copy;
		}
		public static Stream getStream( string name )
		{
			if( thisExe == null )
				thisExe = System.Reflection.Assembly.GetExecutingAssembly();
			Stream strm = thisExe.GetManifestResourceStream("Robonova.Media."+name);
			if( strm == null )
				throw new ResourceNotFound( "no Resource" );
			// The stream is returned open, and the caller must close it.
			return strm;
		}
	}

	public class ResourceNotFound : Exception
	{
		public ResourceNotFound( String error ) : base(error)
		{
		}
	}
}
