/*
 * Declares a delegate, outside any namespace, taking a SkeletonRenderer and returning nothing.
 */
using Spine;

public delegate void UpdateBonesDelegate (SkeletonRenderer skeletonRenderer);
