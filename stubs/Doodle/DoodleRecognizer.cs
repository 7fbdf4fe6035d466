// Stands in for the game's doodle recognition model: ranks known words by distance to one template polyline each.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;

public static class DoodleRecognizer
{
	const int N = 32;
	static List<KeyValuePair<string, Vector2[]>> s_templates;

	static List<KeyValuePair<string, Vector2[]>> Templates
	{
		get
		{
			if (s_templates == null)
			{
				string path = Path.Combine(AppContext.BaseDirectory, "Doodle", "templates.json");
				var raw = JsonSerializer.Deserialize<Dictionary<string, float[][]>>(File.ReadAllText(path));
				var list = new List<KeyValuePair<string, Vector2[]>>();
				foreach (var kv in raw)
				{
					var pts = Normalize(kv.Value.Select(p => new Vector2(p[0], p[1])).ToList());
					if (pts != null) list.Add(new KeyValuePair<string, Vector2[]>(kv.Key, pts));
				}
				s_templates = list;
			}
			return s_templates;
		}
	}

	/// <summary>Every known word with score 1/(1+mean point distance), best first; empty for fewer than two points.</summary>
	public static List<KeyValuePair<string, float>> Recognize(List<List<Vector2>> strokes)
	{
		var result = new List<KeyValuePair<string, float>>();
		if (strokes == null) return result;
		var pts = Normalize(strokes.Where(s => s != null).SelectMany(s => s).ToList());
		if (pts == null) return result;
		foreach (var t in Templates)
		{
			float sum = 0f;
			for (int i = 0; i < N; i++) sum += Dist(pts[i], t.Value[i]);
			result.Add(new KeyValuePair<string, float>(t.Key, 1f / (1f + sum / N)));
		}
		return result.OrderByDescending(r => r.Value).ToList();
	}

	static float Dist(Vector2 a, Vector2 b)
	{
		float dx = a.x - b.x, dy = a.y - b.y;
		return (float)Math.Sqrt(dx * dx + dy * dy);
	}

	// Resamples to N equally spaced points along the polyline, then fits it into the unit box (aspect kept, min at origin).
	static Vector2[] Normalize(List<Vector2> pts)
	{
		if (pts.Count < 2) return null;
		float length = 0f;
		for (int i = 1; i < pts.Count; i++) length += Dist(pts[i - 1], pts[i]);
		if (length <= 0f) return null;
		float step = length / (N - 1), acc = 0f;
		var outPts = new List<Vector2> { pts[0] };
		Vector2 prev = pts[0];
		for (int i = 1; i < pts.Count && outPts.Count < N; i++)
		{
			Vector2 cur = pts[i];
			float d = Dist(prev, cur);
			while (d > 0f && acc + d >= step && outPts.Count < N)
			{
				float t = (step - acc) / d;
				prev = new Vector2(prev.x + t * (cur.x - prev.x), prev.y + t * (cur.y - prev.y));
				outPts.Add(prev);
				d = Dist(prev, cur);
				acc = 0f;
			}
			acc += d;
			prev = cur;
		}
		while (outPts.Count < N) outPts.Add(pts[pts.Count - 1]);
		float minX = outPts.Min(p => p.x), minY = outPts.Min(p => p.y);
		float size = Math.Max(outPts.Max(p => p.x) - minX, outPts.Max(p => p.y) - minY);
		return outPts.Select(p => new Vector2((p.x - minX) / size, (p.y - minY) / size)).ToArray();
	}
}
