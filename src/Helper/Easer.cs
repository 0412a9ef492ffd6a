/*
 * Computes eased values between a start and an end over a duration, for single floats and for the
 * x and y of a Vector3. getCurrent clamps the elapsed time to the total and picks one curve from
 * the EASING value. Each curve normalizes time to t = currentTime/totalTime, maps t through a
 * polynomial or piecewise formula f, and returns start + distance * f(t).
 */
using UnityEngine;

namespace Helper{
	public class Easer {

		/// <summary>
		/// x and y are eased with the same curve; z is taken straight from the end position and is
		/// never interpolated.
		/// </summary>
		public static Vector3 getCurrentPosition(Vector3 aStartPosition, Vector3 aEndPosition, EASING aEasing, float aCurrentTime, float aTotalTime){
			Vector3 distanceToGo = aEndPosition - aStartPosition;
			float x =  getCurrent(aEasing, aCurrentTime, aStartPosition.x, distanceToGo.x, aTotalTime);
			float y =  getCurrent(aEasing, aCurrentTime, aStartPosition.y, distanceToGo.y, aTotalTime);

			return new Vector3(x, y, aEndPosition.z);
		}

		public static float getCurrent(EASING aEasing, float aCurrentTime, float aStartValue, float aRemainingDistance, float aTotalTime){

			// Only times past the total are clamped, so the curves end at exactly start +
			// distance; negative times are passed through unchanged.
			if(aCurrentTime > aTotalTime){
				aCurrentTime = aTotalTime;
			}

			// Any value without its own case falls back to linear.
			switch(aEasing){
			case EASING.CUBIC:
				return cubic(aCurrentTime, aStartValue, aRemainingDistance, aTotalTime);
			case EASING.CUBICIN:
				return cubicIn(aCurrentTime, aStartValue, aRemainingDistance, aTotalTime);
			case EASING.CUBICOUT:
				return cubicOut(aCurrentTime, aStartValue, aRemainingDistance, aTotalTime);
			case EASING.QUINT:
				return quint(aCurrentTime, aStartValue, aRemainingDistance, aTotalTime);
			case EASING.QUINTIN:
				return quintIn(aCurrentTime, aStartValue, aRemainingDistance, aTotalTime);
			case EASING.QUINTOUT:
				return quintOut(aCurrentTime, aStartValue, aRemainingDistance, aTotalTime);
			case EASING.ELASTICOUT:
				return ElasticOut(aCurrentTime, aStartValue, aRemainingDistance, aTotalTime);
			case EASING.BOUNCEOUT:
				return BounceOut(aCurrentTime, aStartValue, aRemainingDistance, aTotalTime);
			default:
				return linear(aCurrentTime, aStartValue, aRemainingDistance, aTotalTime);
			}
		}

		public static float linear(float currentTime, float beggingValue, float distanceToGo, float totalTime){
			return distanceToGo*currentTime/totalTime + beggingValue;
		}
		/// <summary>
		/// Smoothstep 3t^2 - 2t^3 has zero slope at both ends; t = 0.5 gives 0.5 of the distance.
		/// </summary>
		public static float cubic(float currentTime, float beggingValue, float distanceToGo,float totalTime){
			float t = currentTime/totalTime;
			currentTime = t;
			float t2 = t*currentTime;
			float t3 = t2*currentTime;
			return beggingValue + distanceToGo * (-2*t3 + 3*t2);
		}
		public static float cubicIn(float currentTime,float beggingValue,float distanceToGo,float totalTime){
			float t = currentTime/totalTime;
			currentTime = t;
			float t3 = t*currentTime*currentTime;
			return  beggingValue + distanceToGo * t3 ;
		}
		/// <summary>
		/// t^3 - 3t^2 + 3t equals 1 - (1-t)^3, fast at first and then slowing; t = 0.5 gives 0.875
		/// of the distance.
		/// </summary>
		public static float cubicOut(float currentTime,float beggingValue,float distanceToGo,float totalTime){
			float t = currentTime/totalTime;
			currentTime = t;
			float t2 = t*currentTime;
			float t3 = t2*currentTime;
			return beggingValue + distanceToGo * (t3 - 3 * t2 + 3 * currentTime);
		}
		/// <summary>
		/// 6t^5 - 15t^4 + 10t^3 is smootherstep, also flat at both ends; t = 0.5 gives 0.5.
		/// </summary>
		public static float quint(float currentTime,float beggingValue,float distanceToGo,float totalTime){
			float t = currentTime/totalTime;
			currentTime = t;
			float t2 = t*currentTime;
			float t3 = t2*currentTime;
			return beggingValue + distanceToGo * (6*t3*t2 + -15 * t2 * t2 + 10 * t3);
		}

		public static float quintIn(float currentTime,float beggingValue,float distanceToGo,float totalTime){
			float t = currentTime/totalTime;
			currentTime = t;
			float t2 = t*currentTime;
			float t3 = t2*currentTime;
			return beggingValue + distanceToGo * (t3*t2) ;
		}

		/// <summary>
		/// Expands to 1 - (1-t)^5, so t = 0.5 already gives 0.96875 of the distance.
		/// </summary>
		public static float quintOut(float currentTime,float beggingValue,float distanceToGo,float totalTime){
			float t = currentTime/totalTime;
			currentTime = t;
			float t2 = t*currentTime;
			float t3 = t2*currentTime;

			return beggingValue + distanceToGo * ( t3 * t2 + -5 * t2 * t2 + 10 * t3 + -10 * t2 + 5 * currentTime);

		}

		/// <summary>
		/// A single quintic polynomial with no sine term: its coefficients sum to 1, so t = 1 ends
		/// on the target, and t = 0.5 gives 0.90625.
		/// </summary>
		public static float ElasticOut(float currentTime,float beggingValue,float distanceToGo,float totalTime){
			float t = currentTime/totalTime;
			currentTime = t;
			float t2 = t*currentTime;
			float t3 = t2*currentTime;
			return beggingValue + distanceToGo * ( 33 * t3 * t2 + -106 * t2 * t2 + 126 * t3 + -67 * t2 + 15  * currentTime);
		}

		/// <summary>
		/// Four parabolic arcs split at t = 1/2.75, 2/2.75 and 2.5/2.75. Each branch rewrites
		/// currentTime in place with /= and -= before squaring, and the last arc ends at 0.984375 +
		/// 7.5625*(0.125/2.75)^2 = 1.
		/// </summary>
		public static float BounceOut(float currentTime,float beggingValue,float distanceToGo,float totalTime){
			if ((currentTime /= totalTime) < (1f / 2.75f)) {
				return distanceToGo * (7.5625f * currentTime * currentTime) + beggingValue;
			} else if (currentTime < (2f / 2.75f)) {
				return distanceToGo * (7.5625f * (currentTime -= (1.5f / 2.75f)) * currentTime + .75f) + beggingValue;
			} else if (currentTime < (2.5f / 2.75f)) {
				return distanceToGo * (7.5625f * (currentTime -= (2.25f / 2.75f)) * currentTime + .9375f) + beggingValue;
			} else {
				return distanceToGo * (7.5625f * (currentTime -= (2.625f / 2.75f)) * currentTime + .984375f) + beggingValue;
			}
		}
	}
}
