/*
 * Enumerates four attachment kinds with lowercase names, valued zero through three in order.
 */
namespace Spine {
public enum AttachmentType {
	region, boundingbox, mesh, skinnedmesh
}

}
