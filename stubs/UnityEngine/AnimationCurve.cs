// Stand-in for UnityEngine.AnimationCurve (Unity 4): (time, value) keys joined by straight lines, clamped at both ends.
using System;

namespace UnityEngine
{
	public class AnimationCurve
	{
		private float[] m_Times;
		private float[] m_Values;

		public AnimationCurve()
		{
			m_Times = new float[0];
			m_Values = new float[0];
		}

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			AnimationCurve curve = new AnimationCurve();
			curve.m_Times = new float[] { timeStart, timeEnd };
			curve.m_Values = new float[] { valueStart, valueEnd };
			return curve;
		}

		public int length { get { return m_Times.Length; } }

		/// <summary>
		/// Unity interpolates along key tangents; this stub interpolates linearly, which agrees
		/// with Unity for curves made by Linear.
		/// </summary>
		public float Evaluate(float time)
		{
			int n = m_Times.Length;
			if (n == 0)
				return 0f;
			if (time <= m_Times[0])
				return m_Values[0];
			if (time >= m_Times[n - 1])
				return m_Values[n - 1];
			for (int i = 1; i < n; i++)
			{
				if (time <= m_Times[i])
				{
					float span = m_Times[i] - m_Times[i - 1];
					float t = span > 0f ? (time - m_Times[i - 1]) / span : 1f;
					return m_Values[i - 1] + (m_Values[i] - m_Values[i - 1]) * t;
				}
			}
			return m_Values[n - 1];
		}
	}
}
