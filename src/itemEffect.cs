/*
 * Holds one configurable animation effect for a game object and advances it frame by frame. An
 * init method picks the kind, sets _type and fills the shared m_data array in the slot layout
 * given by that kind's argv enum. The matching update method then moves, fades, scales, rotates or
 * pushes the object, using GameTime.deltaTime. Each effect property returns 0 or false unless
 * _type matches its kind, so only the last initialised effect's values mean anything. Position and
 * distance inputs pass through AreaHelp conversions, and alpha inputs use a 0–255 scale that is
 * stored as 0–1.
 */
using UnityEngine;
using System.Globalization;

public class itemEffect {
	public enum EffectType{
		none,
		move,
		jump,
		scale,
		alpha,
		rotation,
		minDistance,	//与角色不能小于的距离
		alphaDistance,	//某个距离内改变角色的透明度
	};
	/// <summary>
	/// Matching ignores case, so "MinDistance" and "mindistance" both give minDistance; null or any
	/// unrecognised name gives none.
	/// </summary>
	public static EffectType getEffectType( string name){
		if (name == null)
			return EffectType.none;
		  name = name.ToLower ();
		if (name == "move")
			return EffectType.move;
		else if (name == "alpha")
			return EffectType.alpha;
		else if (name == "scale")
			return EffectType.scale;
		else if (name == "rotation")
			return EffectType.rotation;
		else if (name == "jump")
			return EffectType.jump;
		else if ( name == "mindistance")
			return EffectType.minDistance;
		else if (name == "alphadistance")
			return EffectType.alphaDistance;

		return EffectType.none;
	}

	/// <summary>
	/// Set by the last init call and none until one runs; while it is none every effect property
	/// reads 0 or false without touching the still-null m_data.
	/// </summary>
	protected EffectType _type = EffectType.none;
	public EffectType Type{
		get{
			return _type;
		}
	}
	/// <summary>
	/// Parameters of the current effect, reallocated by each init call with that effect's _max
	/// length; update methods flip the signs of its speed slots in place to reverse direction.
	/// </summary>
	protected float[] m_data;
	/// <summary>
	/// Slots in m_data for a move: start point, end point, per-axis speed and the recovery value.
	/// </summary>
	protected enum moveArgv {
		x0 = 0,
		y0,
		x1,
		y1,
		sx,
		sy,
		r,
		_max
	};
	/// <summary>
	/// pos0 and pos1 are "x,y" strings parsed with the invariant culture and converted through
	/// AreaHelp; each speed is distance divided by time, so time is the seconds taken from end to
	/// end. Example: converted points (0,0) and (10,4) with time 2 give sx 5 and sy 2.
	/// </summary>
	public void initMoveEffect(string pos0, string pos1, float time, string recovery=""){
		_type = EffectType.move;
		m_data = new float[(int)moveArgv._max];
		string[] posStr = pos0.Split (',');
		m_data [(int)moveArgv.x0] = AreaHelp.Instance.gameAreaX( float.Parse (posStr [0], CultureInfo.InvariantCulture));
		m_data [(int)moveArgv.y0] = AreaHelp.Instance.gameAreaY( float.Parse (posStr [1], CultureInfo.InvariantCulture));

		posStr = pos1.Split (',');
		m_data [(int)moveArgv.x1] = AreaHelp.Instance.gameAreaX( float.Parse (posStr [0], CultureInfo.InvariantCulture));
		m_data [(int)moveArgv.y1] = AreaHelp.Instance.gameAreaY( float.Parse (posStr [1], CultureInfo.InvariantCulture));
		float disX = m_data [(int)moveArgv.x1] - m_data [(int)moveArgv.x0];
		m_data [(int)moveArgv.sx] = disX / time;
		disX = m_data [(int)moveArgv.y1] - m_data [(int)moveArgv.y0];
		m_data [(int)moveArgv.sy] = disX / time;
		// An empty or null recovery stores 1, which turns on back-and-forth motion; a parsed value
		// of 0.001 or less gives a one-way repeating slide instead.
		if (recovery == null || recovery == string.Empty)
			m_data [(int)moveArgv.r] = 1;
		else
			m_data [(int)moveArgv.r] = float.Parse (recovery, CultureInfo.InvariantCulture);
	}
	public float MoveEffectPosX0{
		get{
			return (_type == EffectType.move) ? m_data [(int)moveArgv.x0] : 0;
		}
	}
	public float MoveEffectPosY0{
		get{
			return (_type == EffectType.move) ? m_data [(int)moveArgv.y0] : 0;
		}
	}
	public float MoveEffectPosX1{
		get{
			return (_type == EffectType.move) ? m_data [(int)moveArgv.x1] : 0;
		}
	}
	public float MoveEffectPosY1{
		get{
			return (_type == EffectType.move) ? m_data [(int)moveArgv.y1] : 0;
		}
	}
	public float MoveEffectSpeedX{
		get{
			return (_type == EffectType.move) ? m_data [(int)moveArgv.sx] : 0;
		}
	}
	public float MoveEffectSpeedY{
		get{
			return (_type == EffectType.move) ? m_data [(int)moveArgv.sy] : 0;
		}
	}
	/// <summary>
	/// True when the stored recovery value exceeds 0.001; updateMove uses it to choose between
	/// bouncing and restarting.
	/// </summary>
	public bool MoveEffectRecovery{
		get{
			return (_type == EffectType.move) ? m_data [(int)moveArgv.r] > 0.001 : false;
		}
	}
	/// <summary>
	/// Advances the object along the pos0–pos1 line by one frame of GameTime.deltaTime, reading and
	/// writing localPosition and leaving z as it was.
	/// </summary>
	public void updateMove( Transform objTransform ){
		// Bouncing mode: the axis with the larger absolute speed decides when an end is reached,
		// so a mostly vertical path is tracked on y; equal speeds also use y.
		if (MoveEffectRecovery) {
			float posX = objTransform.localPosition.x;
			float posY = objTransform.localPosition.y;
			
			float minPos = 0;
			float maxPos = 0;
			float speedTmp = 0;
			if( Mathf.Abs( MoveEffectSpeedX) > Mathf.Abs( MoveEffectSpeedY)){
				speedTmp = MoveEffectSpeedX;
				if( MoveEffectPosX0 < MoveEffectPosX1){
					minPos = MoveEffectPosX0;
					maxPos = MoveEffectPosX1;
					// Reverse only when the object is at or past an end and still heading outward;
					// both speeds flip together so the object retraces the same line, and the next
					// frame sees the new sign and does not flip back.
					if( (posX <= minPos && speedTmp < 0) || (posX >= maxPos && speedTmp > 0)){
						m_data[(int)moveArgv.sx] *= -1;
						m_data[(int)moveArgv.sy] *= -1;
					}
					posX += GameTime.deltaTime * MoveEffectSpeedX;
					posY += GameTime.deltaTime * MoveEffectSpeedY;
					// An overshoot snaps both coordinates to the endpoint on that side. Example: x
					// from 0 to 10, speed 5, posX 9 and deltaTime 0.4 give 11, which snaps to (x1,
					// y1); on the next frame the speed flips to -5.
					if( posX < minPos){
						posX = MoveEffectPosX0;
						posY = MoveEffectPosY0;
					}
					else if( posX > maxPos){
						posX = MoveEffectPosX1;
						posY = MoveEffectPosY1;
					}
				}
				else{
					// Same steps with the ends swapped because pos1 lies at or left of pos0, so
					// minPos and maxPos still hold the smaller and larger x.
					minPos = MoveEffectPosX1;
					maxPos = MoveEffectPosX0;
					if( (posX <= minPos && speedTmp < 0) || (posX >= maxPos && speedTmp > 0)){
						m_data[(int)moveArgv.sx] *= -1;
						m_data[(int)moveArgv.sy] *= -1;
					}
					posX += GameTime.deltaTime * MoveEffectSpeedX;
					posY += GameTime.deltaTime * MoveEffectSpeedY;
					if( posX < minPos){
						posX = MoveEffectPosX1;
						posY = MoveEffectPosY1;
					}
					else if( posX > maxPos){
						posX = MoveEffectPosX0;
						posY = MoveEffectPosY0;
					}
				}
			}
			else{
				// Y-dominant path: the same bounce-and-snap logic, judged on y.
				speedTmp = MoveEffectSpeedY;
				if( MoveEffectPosY0 < MoveEffectPosY1){
					minPos = MoveEffectPosY0;
					maxPos = MoveEffectPosY1;
					if( (posY <= minPos && speedTmp < 0) || (posY >= maxPos && speedTmp > 0)){
						m_data[(int)moveArgv.sx] *= -1;
						m_data[(int)moveArgv.sy] *= -1;
					}
					posX += GameTime.deltaTime * MoveEffectSpeedX;
					posY += GameTime.deltaTime * MoveEffectSpeedY;
					if( posY < minPos){
						posX = MoveEffectPosX0;
						posY = MoveEffectPosY0;
					}
					else if( posY > maxPos){
						posX = MoveEffectPosX1;
						posY = MoveEffectPosY1;
					}
				}
				else{
					minPos = MoveEffectPosY1;
					maxPos = MoveEffectPosY0;
					if( (posY <= minPos && speedTmp < 0) || (posY >= maxPos && speedTmp > 0)){
						m_data[(int)moveArgv.sx] *= -1;
						m_data[(int)moveArgv.sy] *= -1;
					}
					posX += GameTime.deltaTime * MoveEffectSpeedX;
					posY += GameTime.deltaTime * MoveEffectSpeedY;
					if( posY < minPos){
						posX = MoveEffectPosX1;
						posY = MoveEffectPosY1;
					}
					else if( posY > maxPos){
						posX = MoveEffectPosX0;
						posY = MoveEffectPosY0;
					}
				}
			}
			objTransform.localPosition = new Vector3( posX, posY, objTransform.localPosition.z);
		} else {
			// One-way mode: once the object has gone past pos1 on the dominant axis it is put back
			// at pos0 and does not move that frame, which gives a repeating slide from pos0 to
			// pos1.
			float posX = objTransform.localPosition.x;
			float posY = objTransform.localPosition.y;
			if( Mathf.Abs( MoveEffectSpeedX) > Mathf.Abs( MoveEffectSpeedY)){
				// Which comparison applies depends on the side of pos0 that pos1 lies on; an
				// object exactly on pos1 still takes one more step before it is reset.
				if( (MoveEffectPosX0 < MoveEffectPosX1 && posX > MoveEffectPosX1) || (MoveEffectPosX0 > MoveEffectPosX1 && posX < MoveEffectPosX1)){
					objTransform.localPosition = new Vector3(MoveEffectPosX0, MoveEffectPosY0, objTransform.localPosition.z);
					return;
				}
			}
			else{
				if( (MoveEffectPosY0 < MoveEffectPosY1 && posY > MoveEffectPosY1) || (MoveEffectPosY0 > MoveEffectPosY1 && posY < MoveEffectPosY1)){
					objTransform.localPosition = new Vector3(MoveEffectPosX0, MoveEffectPosY0, objTransform.localPosition.z);
					return;
				}
			}
			posX += GameTime.deltaTime * MoveEffectSpeedX;
			posY += GameTime.deltaTime * MoveEffectSpeedY;
			objTransform.localPosition = new Vector3(posX, posY, objTransform.localPosition.z);
		}
	}
	protected enum jumpArgv{
		d = 0,
		s,
		_max
	};
	/// <summary>
	/// Stores duration and speed as given, with no AreaHelp conversion; they are read back through
	/// the JumpEffect properties.
	/// </summary>
	public void initJumpEffect( float duration , float speed){
		_type = EffectType.jump;
		m_data = new float[(int)jumpArgv._max];
		m_data [(int)jumpArgv.d] = duration;
		m_data [(int)jumpArgv.s] = speed;
	}
	public float JumpEffectDuration{
		get{
			return (_type == EffectType.jump) ? m_data[(int)jumpArgv.d] : 0;
		}
	}
	public float JumpEffectSpeed{
		get{
			return (_type == EffectType.jump) ? m_data[(int)jumpArgv.s] : 0;
		}
	}
	protected enum alphaArgv{
		min = 0,
		max,
		s,
		_max
	};
	/// <summary>
	/// duration holds two alpha bounds "a,b" on a 0–255 scale, stored divided by 255 and sorted so
	/// that min is the smaller; speed is also in 255ths per second. Example: "255,64" with speed
	/// 128 gives min about 0.251, max 1 and speed about 0.502.
	/// </summary>
	public void initAlphaEffect( string duration, float speed){
		_type = EffectType.alpha;
		m_data = new float[(int)alphaArgv._max];
		string[] mm = duration.Split (',');
		float d0 = float.Parse (mm [0], CultureInfo.InvariantCulture) / 255f;
		float d1 = float.Parse (mm [1], CultureInfo.InvariantCulture) / 255f;
		if (d0 < d1) {
			m_data [(int)alphaArgv.min] = d0;
			m_data [(int)alphaArgv.max] = d1;
		} else {
			m_data [(int)alphaArgv.min] = d1;
			m_data [(int)alphaArgv.max] = d0;
		}
		m_data [(int)alphaArgv.s] = speed / 255f;
	}
	public float AlphaEffectMin{
		get{
			return (_type == EffectType.alpha) ? m_data[(int)alphaArgv.min] : 0;
		}
	}
	public float AlphaEffectMax{
		get{
			return (_type == EffectType.alpha) ? m_data[(int)alphaArgv.max] : 0;
		}
	}
	public float AlphaEffectSpeed{
		get{
			return (_type == EffectType.alpha) ? m_data[(int)alphaArgv.s] : 0;
		}
	}
	/// <summary>
	/// Ping-pongs the object's alpha between min and max; the sign flips only after a bound is
	/// reached, so alpha can pass a bound by up to one frame's step before it turns.
	/// </summary>
	public void updateAlpha( lGameObject obj){
		float alpha = obj.ObjectAlpha;
		if ( (alpha <= AlphaEffectMin && AlphaEffectSpeed < 0) ||
			(alpha >= AlphaEffectMax && AlphaEffectSpeed > 0) ) {
			m_data[(int)alphaArgv.s] *= -1;
		}
		alpha += AlphaEffectSpeed * GameTime.deltaTime;
		obj.ObjectAlpha = alpha;
	}
	protected enum scaleArgv{
		min = 0,
		max,
		sx,
		sy,
		sz,
		_max
	};
	/// <summary>
	/// duration is "min,max", shared by all three axes and sorted; speed is "x,y,z" scale change
	/// per second and needs all three parts for the parse to succeed.
	/// </summary>
	public void initScaleEffect( string duration, string speed ){
		_type = EffectType.scale;
		m_data = new float[(int)scaleArgv._max];

		string[] sd = duration.Split (',');
		float d0 = float.Parse (sd [0], CultureInfo.InvariantCulture);
		float d1 = float.Parse (sd [1], CultureInfo.InvariantCulture);
		if (d0 < d1) {
			m_data [(int)scaleArgv.min] = d0;
			m_data [(int)scaleArgv.max] = d1;
		} else {
			m_data [(int)scaleArgv.min] = d1;
			m_data [(int)scaleArgv.max] = d0;
		}

		string[] ss = speed.Split (',');
		m_data [(int)scaleArgv.sx] = float.Parse (ss [0], CultureInfo.InvariantCulture);
		m_data [(int)scaleArgv.sy] = float.Parse (ss [1], CultureInfo.InvariantCulture);
		m_data [(int)scaleArgv.sz] = float.Parse (ss [2], CultureInfo.InvariantCulture);
	}
	public float ScaleEffectMin{
		get{
			return (_type == EffectType.scale) ? m_data[(int)scaleArgv.min] : 0;
		}
	}
	public float ScaleEffectMax{
		get{
			return (_type == EffectType.scale) ? m_data[(int)scaleArgv.max] : 0;
		}
	}
	public float ScaleEffectSpeedX{
		get{
			return (_type == EffectType.scale) ? m_data[(int)scaleArgv.sx] : 0;
		}
	}
	public float ScaleEffectSpeedY{
		get{
			return (_type == EffectType.scale) ? m_data[(int)scaleArgv.sy] : 0;
		}
	}
	public float ScaleEffectSpeedZ{
		get{
			return (_type == EffectType.scale) ? m_data[(int)scaleArgv.sz] : 0;
		}
	}
	/// <summary>
	/// Each axis bounces between the same min and max on its own, so axes with different speeds or
	/// starting scales can drift out of step.
	/// </summary>
	public void updateScale( Transform objTransForm){
		Vector3 scale = objTransForm.localScale;
		if( (scale.x <= ScaleEffectMin && ScaleEffectSpeedX < 0) ||
			(scale.x >= ScaleEffectMax && ScaleEffectSpeedX > 0)){
			m_data[(int)scaleArgv.sx] *= -1;
		}
		if( (scale.y <= ScaleEffectMin && ScaleEffectSpeedY < 0) ||
			(scale.y >= ScaleEffectMax && ScaleEffectSpeedY > 0)){
			m_data[(int)scaleArgv.sy] *= -1;
		}
		if( (scale.z <= ScaleEffectMin && ScaleEffectSpeedZ < 0) ||
			(scale.z >= ScaleEffectMax && ScaleEffectSpeedZ > 0)){
			m_data[(int)scaleArgv.sz] *= -1;
		}
		float x = scale.x + GameTime.deltaTime * ScaleEffectSpeedX;
		float y = scale.y + GameTime.deltaTime * ScaleEffectSpeedY;
		float z = scale.z + GameTime.deltaTime * ScaleEffectSpeedZ;
		objTransForm.localScale = new Vector3(x,y,z);
	}
	protected enum rotationArgv{
		sx = 0,
		sy, 
		sz,
		_max
	};
	/// <summary>
	/// speed is "x,y,z" in degrees per second, which updateRotation applies through
	/// Transform.Rotate about the object's local axes.
	/// </summary>
	public void initRotationEffect( string speed){
		_type = EffectType.rotation;
		m_data = new float[(int)rotationArgv._max];
		string[] ss = speed.Split (',');
		m_data [(int)rotationArgv.sx] = float.Parse (ss [0], CultureInfo.InvariantCulture);
		m_data [(int)rotationArgv.sy] = float.Parse (ss [1], CultureInfo.InvariantCulture);
		m_data [(int)rotationArgv.sz] = float.Parse (ss [2], CultureInfo.InvariantCulture);
	}
	public float RotateEffectSpeedX{
		get{
			return (_type == EffectType.rotation) ? m_data[(int)rotationArgv.sx] : 0;
		}
	}
	public float RotateEffectSpeedY{
		get{
			return (_type == EffectType.rotation) ? m_data[(int)rotationArgv.sy] : 0;
		}
	}
	public float RotateEffectSpeedZ{
		get{
			return (_type == EffectType.rotation) ? m_data[(int)rotationArgv.sz] : 0;
		}
	}
	public void updateRotation( Transform objTransform){
		objTransform.Rotate (RotateEffectSpeedX * GameTime.deltaTime, RotateEffectSpeedY * GameTime.deltaTime, RotateEffectSpeedZ * GameTime.deltaTime);
	}
	protected enum minDisArgv{
		minDis = 0,
		_max
	};
	/// <summary>
	/// s is a single number, a distance converted through AreaHelp.gameAreaWidth.
	/// </summary>
	public void initMinDistanceEffect( string s){
		_type = EffectType.minDistance;
		m_data = new float[(int)minDisArgv._max];
		m_data [(int)minDisArgv.minDis] = AreaHelp.Instance.gameAreaWidth ( float.Parse (s, CultureInfo.InvariantCulture));
	}
	public float MinDistance{
		get{
			return (_type == EffectType.minDistance) ? m_data[(int)minDisArgv.minDis] : 0;
		}
	}
	/// <summary>
	/// Pushes the object away when nearestPoint is closer than MinDistance to playerPoint in the
	/// x-y plane. The whole transform moves by the offset that would put nearestPoint exactly
	/// MinDistance from the player in the same direction, and its z is set to 0.
	/// </summary>
	public void updateDistance( Transform objTransform, Vector3 nearestPoint, Vector3 playerPoint){
		float playerX = playerPoint.x;
		float playerY = playerPoint.y;
		float x = nearestPoint.x;
		float y = nearestPoint.y;

		float dis = Mathf.Sqrt ((x - playerX) * (x - playerX) + (playerY - y) * (playerY - y));

		if (dis < MinDistance) {
			float radian = Mathf.Atan2( y - playerY, x - playerX);
			// Example: player (0,0), nearest (3,0), MinDistance 5 give angle 0, culX 5 − 3 = 2 and
			// culY 0, so the object shifts 2 to the right. If the two points coincide, Atan2(0,0)
			// is 0 and the push goes along +x.
			float culX  = MinDistance * Mathf.Cos( radian) - (x - playerX);
			float culY = MinDistance * Mathf.Sin( radian) - (y - playerY);
			objTransform.position = new Vector3( objTransform.position.x + culX, objTransform.position.y + culY,0);
		}
	}


	protected enum alphaDistanceArgv{
		dis = 0,
		from,
		to,
		_max
	};
	/// <summary>
	/// s is "distance,alphaFar,alphaNear": the distance goes through gameAreaWidth, and both alphas
	/// are 0–255 values stored divided by 255.
	/// </summary>
	public void initAlphaDistanceEffect( string s){
		_type = EffectType.alphaDistance;
		m_data = new float[(int)alphaDistanceArgv._max];
		string[] ss = s.Split( ',');
		m_data [(int)alphaDistanceArgv.dis] = AreaHelp.Instance.gameAreaWidth ( float.Parse (ss [0], CultureInfo.InvariantCulture));
		m_data [(int)alphaDistanceArgv.from] = float.Parse (ss [1], CultureInfo.InvariantCulture) / 255;
		m_data [(int)alphaDistanceArgv.to] = float.Parse (ss [2], CultureInfo.InvariantCulture) / 255;
	}
	public float AlpahDistanceStart{
		get{
			return (_type == EffectType.alphaDistance) ? m_data[(int)alphaDistanceArgv.dis] : 0;
		}
	}
	public float AlpahDistanceA0{
		get{
			return (_type == EffectType.alphaDistance) ? m_data[(int)alphaDistanceArgv.from] : 0;
		}
	}
	public float AlpahDistanceA1{
		get{
			return (_type == EffectType.alphaDistance) ? m_data[(int)alphaDistanceArgv.to] : 0;
		}
	}
	/// <summary>
	/// Sets alpha from the caller's distance dis: at or beyond the start distance it is A0, and
	/// closer in it blends linearly from A1 at 0 to A0 at the start distance. Example: start 100,
	/// A0 1, A1 0.2 and dis 50 give 0.2 + 0.8 × 0.5 = 0.6.
	/// </summary>
	public void updateAlphaDistance( lGameObject obj, float dis){

			if (dis >= AlpahDistanceStart) {
				obj.ObjectAlpha = AlpahDistanceA0;
			} else {
				obj.ObjectAlpha = AlpahDistanceA1 + (AlpahDistanceA0 - AlpahDistanceA1) * dis / AlpahDistanceStart;
			}
		
	}
}
