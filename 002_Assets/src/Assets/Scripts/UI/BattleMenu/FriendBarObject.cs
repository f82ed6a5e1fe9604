/*
 * Friend row that keeps every behaviour of BaseFriendBarObject unchanged.
 */
using UnityEngine;

public class FriendBarObject : BaseFriendBarObject
{

}
