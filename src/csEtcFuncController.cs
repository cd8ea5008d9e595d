using UnityEngine;

//주로 정적함수로 여러곳에서 사용할만한 작은 함수를 모아 놓을곳

public class csEtcFuncController {

	
	// 각도 => 라디안
	public static float DegreeToRadian( float _degree){
		
		// e.g. 180 -> PI, 90 -> PI/2.
		return _degree * (Mathf.PI/180);
	}
	
	
	// 각도 => 원위의 좌표
	public static Vector2 GetCirclePos( float _degree, float _wradius,float _hradius ,float _cx ,float _cy )
	{
		//각도에 따른 원위의 좌표구해줌
		float _rRadian = DegreeToRadian(_degree);
		// Separate radii give an ellipse. 0 degrees is (_cx + _wradius, _cy), and 90 is (_cx, _cy
		// + _hradius).
		float _wx = _cx + _wradius * Mathf.Cos( _rRadian );
		float _hy = _cy + _hradius * Mathf.Sin( _rRadian );
		
		return new Vector2(_wx,_hy);
	}
}
