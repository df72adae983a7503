/*
 * Static 2D hit tests on Vector2 values: circle-circle, segment-segment, segment-rectangle,
 * segment-circle, point-in-rectangle, rectangle-circle and point-in-ellipse. The rectangle tests
 * build on the point, circle and segment tests. The fast variants compare squared distances to
 * avoid a square root.
 */
using UnityEngine;

/**
 * 円形状には主に GameObject.position を,
 * 四角形状には主に、RectTransform.localPosition とRectTransform.sizeDelta を使用する。
 * 
 * CircleCircle : Position
 * SquareSquare : localPos, sizeDelta
 * SquareCircle : localPos, sizeDelta, pos
 */
public class CollisionUtil
{
	// 円と円の当たり判定
	public static bool CircleCircleIntersect (Vector2 av, float ar, Vector2 bv, float br, out float dist)
	{
		bool res = false;

		dist = Vector2.Distance( av, bv );

		if( dist <= ar + br )
		{
			res = true;
		}

		return res;
	}

	/// <summary>
	/// Unlike CircleCircleIntersect, dist comes back squared. For centres 3 and 4 apart it is 25,
	/// and radii summing to 5 give 25 &lt;= 25, which is a hit.
	/// </summary>
	public static bool FastCircleCircleIntersect( Vector2 av, float ar, Vector2 bv, float br, out float dist )
	{
		bool res = false;

		float disX = ( bv.x - av.x ) * ( bv.x - av.x );
		float disY = ( bv.y - av.y ) * ( bv.y - av.y );
		float radius = ( ar + br ) * ( ar + br );
		
		dist = disX + disY;
		
		if( dist <= radius )
		{
			res = true;
		}

		return res;
	}

	// 線分と線分の交差判定
	public static bool LineLineIntersect (Vector2 a, Vector2 b, Vector2 c, Vector2 d, out Vector2 point)
	{
		point = Vector2.zero;

		// 1. 線分ABと線分CDが平行かどうかを確認する
		var tmp = (b.x - a.x) * (d.y - c.y) - (b.y - a.y) * (d.x - c.x);
		// A zero cross product means the segments are parallel or collinear, so overlapping
		// collinear segments also return false.
		if (tmp == 0.0f) // 平行:交点無し
			return false;
		
		// 2. 線分交差判定
		float s, t;
		
		float de = (b.x - a.x) * (d.y - c.y) - (b.y - a.y) * (d.x - c.x);
		float a_de = (a.y - c.y) * (d.x - c.x) - (a.x - c.x) * (d.y - c.y);
		s = a_de / de;
		float b_de = (a.y - c.y) * (b.x - a.x) - (a.x - c.x) * (b.y - a.y);
		t = b_de / de;
		
		// s and t are the fractions along AB and CD; both must lie in [0, 1] for the crossing to
		// be on both segments, so endpoints count as hits.
		if (s < 0.0f || s > 1.0f || t < 0.0f || t > 1.0f)
			return false;
		
		point.x = (a.x + s * (b.x - a.x));
		point.y = (a.y + s * (b.y - a.y));
		return true;
	}

	// 線分と矩形の交差判定
	public static bool LineRectIntersect (Vector2 a, Vector2 b, Vector2 ra, Vector2 rb, Vector2 rc, Vector2 rd, out Vector2 point)
	{
		point = Vector2.zero;
		
		Vector2 res;
		
		Vector2[] tempRect = new Vector2[4]; //矩形から直線に第一は近い点
		tempRect[0] = ra; tempRect[1] = rb; tempRect[2] = rc; tempRect[3] = rd;
		float distance = float.MaxValue; //距離で近い物を検索

		// 2つ交点があるので1つ目を見つけたらフラグを立てて2つ目を探す
		int			hit_count = 0;
		// Edges run ra-rb, rb-rc, rc-rd and rd-ra, so the corners must be given in order around
		// the rectangle. point ends as the hit closest to a by squared distance, and the scan
		// stops after two hits.
		for (int i = 0 ; i < 4 ; i++)
		{
			if (LineLineIntersect(a, b, tempRect[i], tempRect[(i+1) % 4], out res))
			{
				float dis = FastDistance(a, res);
				if (dis < distance)
				{
					distance = dis;
					point = res;
				}
				hit_count++;
				
				if (hit_count == 2)
					break;
			}
		}
		
		if (hit_count == 0)
			return false;
		return true;
	}

	// 線〜円の交差判定
	public static bool LineCircleIntersect (Vector2 sv, Vector2 ev, Vector2 cv, float radius)
	{
			//２点から線ベクトル
			var l = new Vector2 (ev.x - sv.x, ev.y - sv.y);
			var d = new Vector2 (cv.x - sv.x, cv.y - sv.y);

			//線ベクトル方向比較　反対向いていたら円が点からR以上離れている可能性があるので
			float dot = Vector2.Dot (l, d);
			// A negative dot means the centre lies behind sv, so the distance to sv alone decides.
			if (dot < 0) {
					//d方向から距離を求める.表裏判定で負号とか外しているのはここ.
					bool left_res = false;
					float dist = Vector2.Distance (sv, cv);
					if (dist * dist < radius * radius) {
							left_res = true;
					}
					return left_res;
			}

			//さっきの逆判定
			float vec_length = Vector2.Dot (l, l);
			// Past ev, the distance to ev decides; this branch compares unsquared values.
			if (dot > vec_length) {
					bool right_res = false;
					float dist = Vector2.Distance (ev, cv);
					if (dist < radius) {
							right_res = true;
					}
					return right_res;
			}
	
			//とりあえず出す
			bool mid_res = false;
			float dst = Vector2.Dot (d, d);
			// dot squared divided by |l| squared is the squared projection length, so the left
			// side is the squared perpendicular distance from the centre to the line.
			if (dst - ((dot / vec_length) * dot) < (radius * radius)) {
					mid_res = true;
			}
			return mid_res;
	}
		
	public static bool SquarePointHit (Vector2 lu, Vector2 rd, Vector2 pos)
	{
			bool res = false;

			// Assumes y grows upward, so lu.y lies above rd.y. The inequalities are strict, so a
			// point on an edge is not inside.
			if (lu.x < pos.x &&  rd.x > pos.x && lu.y > pos.y && rd.y < pos.y) {

					res = true;
			}	
			return res;
	}
	
	/**
	 * 距離判定を用いて判定を取る
	 */
	public static float FastDistance(Vector2 vecA, Vector2 vecB)
	{
		float disX = (vecA.x - vecB.x);
		float disY = (vecA.y - vecB.y);
		
		return disX * disX + disY * disY;
	}
	
	public static float FastDistance(Vector3 vecA, Vector3 vecB)
	{
		float disX = (vecA.x - vecB.x);
		float disY = (vecA.y - vecB.y);
		float disZ = (vecA.z - vecB.z);
		
		
		return disX * disX + disY * disY + disZ * disZ;
	}

		/////////////////////////////////////
		/**
		 * 四角形（初期値は 0,0〜1,1 になっているので、必ずセットしてほしい）と円とのあたり判定
		 * @param lu	四角形の左上の座標
		 * @param rd	四角形の右下の座標
		 * @param pos	円形状の中心座標
		 * @param rad	円形状の半径
		 * @return	判定結果。
		 */
		public static bool SquareSphereHit (Vector2 lu, Vector2 rd, Vector2 pos, float rad)
		{
			if (SquarePointHit(lu, rd, pos)) { return true; }
			
			//	中心点とShikakuの左上、右下、左上-右下中点、左下-右上中点までの距離が
			//	rad より小さいなら当たり判定。強制で true を返す。
			float distance = 0;
			// These are the other two corners: lu_mid is bottom-left and rd_mid is top-right. With
			// radius 0, each check below asks whether that corner lies within rad of the centre.
			var lu_mid = new Vector2(lu.x, rd.y);
			var rd_mid = new Vector2(rd.x, lu.y);

			if (FastCircleCircleIntersect(pos, rad, lu, 0, out distance)) { return true; }
			if (FastCircleCircleIntersect(pos, rad, lu_mid , 0, out distance)) { return true; }
			if (FastCircleCircleIntersect(pos, rad, rd_mid , 0, out distance)) { return true; }
			if (FastCircleCircleIntersect(pos, rad, rd   , 0, out distance)) { return true; }
			
			//	最後に保険で一応、半径付き線と球の判定だが、恐らく使用する事はないだろう
			if (LineCircleIntersect(lu, rd_mid, pos, rad )) { return true; }
			// Tests the four edges in turn: top, right, bottom, then left.
			if (LineCircleIntersect(rd_mid, rd, pos, rad )) { return true; }
			if (LineCircleIntersect(lu_mid, rd, pos, rad )) { return true; }
			if (LineCircleIntersect(lu, lu_mid, pos, rad )) { return true; }

			return false;
		}
	
	/**
	 * 楕円形状の当たり判定。
	 * @param p			対象のワールド座標
	 * @param ep		楕円形状のワールド座標
	 * @param er		楕円形状の大きさ
	 * @param angle		楕円形状の角度		
	 * @return 判定結果 
	 */
	public static bool EllipsPointHit(Vector2 p, Vector2 ep, Vector2 er, float angle) 
	{
		// Rotates the offset into the ellipse's frame using angle in radians, then stretches the
		// rotated y by er.x / er.y, turning the ellipse into a circle of radius er.x. With er =
		// (2, 1), angle 0 and offset (0, 1), calcY01 is 2 and 4 <= 4, so a point on the boundary
		// hits.
		var bufX = p.x - ep.x;
		var bufY = p.y - ep.y;
		
		var calcX01	= bufX * Mathf.Cos(angle) + bufY * Mathf.Sin(angle);
		var calcY01	= (er.x / er.y) * (-bufX * Mathf.Sin(angle) + bufY * Mathf.Cos(angle));

		if (( calcX01 * calcX01 + calcY01 * calcY01 ) <= (er.x * er.x) ) 
		{
			return true;
		}
			
		return false;
	}
}
