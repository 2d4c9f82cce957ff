/*
 * Declares platform hooks for loading bytes, strings, Live2D models and textures, and for logging.
 */
using System;
using live2d;

namespace live2d.framework
{
	public interface IPlatformManager
	{		
		byte[] loadBytes(String path);

		String loadString(String path);

		ALive2DModel loadLive2DModel(String path);

		void loadTexture(ALive2DModel model,int no, String path);
		
		void log(String txt);
	}
}
