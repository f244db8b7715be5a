/*
 * Declares avatar, model and shader kinds plus two contracts. The first lets a caller poll or
 * abandon an asynchronous job through isDone, error, state and progress. The second unpacks a
 * model into a header, config, mesh, RGB and alpha texture streams, and a decoded buffer.
 */
using UnityEngine;
using System;
using System.IO;
using System.Xml.Serialization;
using WelreVel;


namespace WelreVel
{
	public enum AvatarType
	{
		AsiaFemale = 1,
		AsiaMan = 2,
	}


	public enum ModelType
	{
		Coat,               // 上装
		Pants,              // 裤装
		Suit,               // 套装
		Shoes,              // 鞋子
		Acc,                // 饰品
		Hair = 100,			// 发型替换
	}


	public enum ShaderType
	{
		Cull,		//单面Cull
		Double,		//双面DoubleSide
		CullAlpha,	//单面Alpha
		DoubleAlpha,//双面Alpha
	}

	public interface IAsyncProcess
	{
		void Abandon ();

		bool isDone { get; }

		string error { get; }

		string state { get; }

		float progress { get; }
	}

	// 解包进度
	public interface IModelUnpackProcess
	{
		void ParseHeader ();

		ModelConfig ReadConfig ();

		ObjMesh ReadMesh ();

		void ReadTexture (out Stream rgb, out Stream alpha);

		void DecodeBuffer ();
	}

}
