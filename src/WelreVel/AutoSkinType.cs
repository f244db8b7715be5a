/*
 * Lists the body skinned alone or with pants, batwing, or both.
 */
using UnityEngine;
using WelreVel;

namespace WelreVel
{
	public enum AutoSkinType
	{
		Body,			
		BodyAndPants,
		BodyAndBatwing,
		BodyAndPantsAndBatwing
	}
}
