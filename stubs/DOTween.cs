// Stand-in for DOTween (DG.Tweening), a Unity package that no registry serves: transform.DOPath and
// SetLoops, as LookAt calls them. The tween really moves the transform along a Catmull-Rom path.
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening
{
	public enum PathType { CatmullRom }
	public enum PathMode { Full3D }
	public enum LoopType { Yoyo }

	public class Tween
	{
		internal Transform target;
		internal PathOptions path;
		internal float duration, elapsed;
		int loops = 1;
		LoopType loopType;

		/// <summary>-1 loops forever; Yoyo runs every second pass backwards.</summary>
		public Tween SetLoops(int loops, LoopType loopType)
		{
			this.loops = loops;
			this.loopType = loopType;
			return this;
		}

		internal void Step(float deltaTime)
		{
			if (!target) return;
			elapsed += deltaTime;
			float passes = loops < 0 ? elapsed / duration : Math.Min(elapsed / duration, loops);
			int pass = Math.Max(0, (int)Math.Ceiling(passes) - 1);
			float t = passes - pass;
			if (loopType == LoopType.Yoyo && pass % 2 == 1) t = 1 - t;
			target.position = path.Evaluate(t);
		}
	}

	public static class ShortcutExtensions
	{
		/// <summary>The path starts where the transform stands and goes through the points in duration seconds.</summary>
		public static Tween DOPath(this Transform target, Vector3[] path, float duration, PathType pathType, PathMode pathMode, int resolution, Color gizmoColor)
		{
			var points = new List<Vector3> { target.position };
			points.AddRange(path);
			var tween = new Tween { target = target, duration = duration, path = new PathOptions { Points = points.ToArray() } };
			TweenRunner.Add(tween);
			return tween;
		}
	}
}

namespace DG.Tweening.Plugins.Options
{
	/// <summary>A Catmull-Rom curve through the points, each segment taking the same share of the time.</summary>
	public class PathOptions
	{
		public Vector3[] Points;

		public Vector3 Evaluate(float t)
		{
			int segments = Points.Length - 1;
			float s = Math.Clamp(t, 0, 1) * segments;
			int i = Math.Min((int)s, segments - 1);
			float u = s - i;
			Vector3 p0 = Points[Math.Max(i - 1, 0)], p1 = Points[i], p2 = Points[i + 1], p3 = Points[Math.Min(i + 2, segments)];
			return (p1 * 2 + (p2 - p0) * u + (p0 * 2 - p1 * 5 + p2 * 4 - p3) * (u * u) + (p1 * 3 - p0 - p2 * 3 + p3) * (u * u * u)) * 0.5f;
		}
	}
}

namespace DG.Tweening.Core
{
	/// <summary>Runs the tweens each frame from a GameObject of its own.</summary>
	public class TweenRunner : MonoBehaviour
	{
		static TweenRunner runner;
		readonly List<Tween> tweens = new List<Tween>();

		internal static void Add(Tween tween)
		{
			if (!runner) runner = new GameObject("[DOTween]").AddComponent<TweenRunner>();
			runner.tweens.Add(tween);
		}

		void Update()
		{
			foreach (var tween in tweens) tween.Step(Time.deltaTime);
		}
	}
}
