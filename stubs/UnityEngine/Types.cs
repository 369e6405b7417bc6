// Stands in for Unity's engine: the plain types, time, input and components that the game's scripts use.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}
		public static Vector2 operator *(float f, Vector2 v) => new Vector2(f * v.x, f * v.y);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z = 0)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(float f, Vector3 v) => new Vector3(f * v.x, f * v.y, f * v.z);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
	}

	public struct Quaternion
	{
		public static Quaternion identity;
	}

	public static class Mathf
	{
		public const float PI = MathF.PI;
		public static float Floor(float f) => MathF.Floor(f);
		public static float Cos(float f) => MathF.Cos(f);
		public static float Sin(float f) => MathF.Sin(f);
		public static float Sqrt(float f) => MathF.Sqrt(f);
	}

	public static class Random
	{
		static System.Random random = new System.Random();
		public static float value => (float)random.NextDouble();
	}

	public static class Time
	{
		public static float time;
		/// <summary>
		/// Every frame here lasts exactly 0.02 s; in Unity deltaTime varies from frame to frame.
		/// </summary>
		public static float deltaTime = 0.02f;
		/// <summary>
		/// Gives game time here, not real time as in Unity.
		/// </summary>
		public static float realtimeSinceStartup => time;
	}

	public static class Input
	{
		public static string button;
		public static Dictionary<string, float> axes = new Dictionary<string, float>();
		public static bool GetButtonDown(string name) => button == name;
		/// <summary>
		/// An unknown axis gives 0 here; Unity throws for an axis that is not set up.
		/// </summary>
		public static float GetAxis(string name) => axes.GetValueOrDefault(name);
	}

	public static class Application
	{
		public static void Quit() => Engine.quit = true;
	}

	public class WaitForSeconds
	{
		public float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
	}

	public class Collider2D : Component
	{
		public Vector2 size;
	}

	public class Collider : Component
	{
	}

	public class RectTransform : Component
	{
		public Vector2 sizeDelta;
	}

	public class Animator : Component
	{
		public string trigger;
		public void SetTrigger(string name) => trigger = name;
	}

	public class Sprite : Object
	{
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
	}
}

namespace UnityEngine.UI
{
	public class Image : Component
	{
		public float fillAmount;
	}

	public class Text : Component
	{
		public string text = "";
	}
}

namespace UnityEngine.Events
{
}
