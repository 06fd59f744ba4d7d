/*
 * Contract for a Spine animator: its skeleton, three bone-update events and LateUpdate.
 */
using Spine;

public interface ISkeletonAnimation
{
	Skeleton Skeleton {get;}

	event UpdateBonesDelegate UpdateLocal;
	event UpdateBonesDelegate UpdateWorld;
	event UpdateBonesDelegate UpdateComplete;
	void LateUpdate ();
}
