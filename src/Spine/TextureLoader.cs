/*
 * Interface with Load taking an atlas page and a path string, and Unload taking an object.
 */
using System;

namespace Spine {

public interface TextureLoader {
	void Load (AtlasPage page, String path);
	void Unload (Object texture);
}
}
