/*
 * Wraps a native landmark drawer handle created from a Smart instance. Start, stop and three draw
 * calls are passed to the smartar library, and its integer results are returned unchanged.
 * Dispose, which the finalizer also runs, deletes the handle.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

namespace smartar
{
public class LandmarkDrawer : IDisposable
{
	/// <summary>
	/// Zero after Dispose; the wrappers pass it to native code without checking it.
	/// </summary>
	public IntPtr self_;

	[DllImport("smartar", EntryPoint = "smartar_LandmarkDrawer_LandmarkDrawer")]
	static extern IntPtr smartar_LandmarkDrawer_LandmarkDrawer(IntPtr smart);

	public LandmarkDrawer(Smart smart)
	{
		self_ = smartar_LandmarkDrawer_LandmarkDrawer(smart.self_);
	}


	[DllImport("smartar", EntryPoint = "smartar_LandmarkDrawer_delete")]
	static extern void smartar_LandmarkDrawer_delete(IntPtr self);

	~LandmarkDrawer()
	{
		Dispose();
	}
	public void Dispose()
	{
		// Clearing self_ after the delete means an explicit Dispose followed by the finalizer
		// deletes the handle only once.
		if (self_ != IntPtr.Zero)
		{
			smartar_LandmarkDrawer_delete(self_);
			self_ = IntPtr.Zero;
		}
	}


	[DllImport("smartar", EntryPoint = "smartar_LandmarkDrawer_start")]
	static extern int smartar_LandmarkDrawer_start(IntPtr self);

	public int Start()
	{
		return smartar_LandmarkDrawer_start(self_);
	}


	[DllImport("smartar", EntryPoint = "smartar_LandmarkDrawer_stop")]
	static extern int smartar_LandmarkDrawer_stop(IntPtr self);

	public int Stop()
	{
		return smartar_LandmarkDrawer_stop(self_);
	}


	[DllImport("smartar", EntryPoint = "smartar_LandmarkDrawer_drawLandmarks")]
	static extern int smartar_LandmarkDrawer_drawLandmarks(IntPtr self, ref Matrix44 pmvMatrix, IntPtr landmarks, int numLandmarks);

	/// <summary>
	/// pmvMatrix is a by-value copy, so passing it by ref cannot change the caller's matrix;
	/// landmarks must point at memory that holds numLandmarks entries.
	/// </summary>
	public int DrawLandmarks(Matrix44 pmvMatrix, IntPtr landmarks, int numLandmarks)
	{
		return smartar_LandmarkDrawer_drawLandmarks(self_, ref pmvMatrix, landmarks, numLandmarks);
	}


	[DllImport("smartar", EntryPoint = "smartar_LandmarkDrawer_drawNodePoints")]
	static extern int smartar_LandmarkDrawer_drawNodePoints(IntPtr self, ref Matrix44 pmvMatrix, IntPtr nodePoints, int numNodePoints);

	public int DrawNodePoints(Matrix44 pmvMatrix, IntPtr nodePoints, int numNodePoints)
	{
		return smartar_LandmarkDrawer_drawNodePoints(self_, ref pmvMatrix, nodePoints, numNodePoints);
	}


	[DllImport("smartar", EntryPoint = "smartar_LandmarkDrawer_drawInitPoints")]
	static extern int smartar_LandmarkDrawer_drawInitPoints(IntPtr self, ref Matrix44 imageMatrix, IntPtr initPoints, int numInitPoints);

	/// <summary>
	/// Takes imageMatrix rather than the pmvMatrix used by the other two draw calls.
	/// </summary>
	public int DrawInitPoints(Matrix44 imageMatrix, IntPtr initPoints, int numInitPoints)
	{
		return smartar_LandmarkDrawer_drawInitPoints(self_, ref imageMatrix, initPoints, numInitPoints);
	}
}

}
