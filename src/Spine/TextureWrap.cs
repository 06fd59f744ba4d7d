/*
 * Enumerates three wrap modes; MirroredRepeat is zero, so it is the default value.
 */
namespace Spine {
public enum TextureWrap {
	MirroredRepeat, ClampToEdge, Repeat
}
}
