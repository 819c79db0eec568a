//
// CharaTypeParam.cs  キャラステータスクラス
//
using UnityEngine;

namespace Brinotor {
	//
	// 属性タイプパラメータクラス
	//
	public class CharaTypeParam {
		public const int TYPE_START = 1;	// TypePの先頭番号
		public const int TYPE_MAX = 9;		// TypePの終端番号
		
		// Member
		private int[] typeParam;	// タイプの値配列
		
		//
		// コンストラクタ
		//
		public CharaTypeParam() {
			// Index 0 is never used. Every loop runs from TYPE_START to TYPE_MAX - 1, so the
			// values live in slots 1 through 8.
			typeParam = new int[TYPE_MAX];
			
			// 初期化
			TypeParamClear();
		}
		
		//
		// コンストラクタ パラメータ渡し
		//
		public CharaTypeParam( int p1, int p2, int p3, int p4, int p5, int p6, int p7, int p8 ) {
			typeParam = new int[TYPE_MAX];
			
			// 初期化
			TypeParamSet( p1, p2, p3, p4, p5, p6, p7, p8 );
		}
		
		//
		// コンストラクタ　配列渡し
		//
		public CharaTypeParam( int[] init_param ) {
			typeParam = new int[TYPE_MAX];
			
			// 初期化
			TypeParamSet( init_param );
		}
		
		//
		// タイプパラメータ初期化
		//
		public void TypeParamClear() {
			for( int i = TYPE_START; i < TYPE_MAX; i++ ) {
				typeParam[ i ] = 0;
			}
		}
		
		//
		// タイプパラメータセット 配列渡し
		//
		public void TypeParamSet( int[] set_param ) {
			for( int i = TYPE_START; i < TYPE_MAX; i++ ) {
				// set_param is read at the same indices, so it needs at least TYPE_MAX elements;
				// its element 0 is ignored.
				typeParam[ i ] = set_param[ i ];
			}
		}
		
		//
		// タイプパラメータセット　タイプを指定して
		//
		public void TypeParamSet( CharaType type, int param ) {
			typeParam[ (int)type ] = param;
		}
		public void TypeParamSet( int type, int param ) {
			typeParam[ type ] = param;
		}
		
		//
		// タイプパラメータセット　1タイプづつセット渡し
		//
		public void TypeParamSet( int p1, int p2, int p3, int p4, int p5, int p6, int p7, int p8 ) {
			typeParam[ 1 ] = p1;
			typeParam[ 2 ] = p2;
			typeParam[ 3 ] = p3;
			typeParam[ 4 ] = p4;
			typeParam[ 5 ] = p5;
			typeParam[ 6 ] = p6;
			typeParam[ 7 ] = p7;
			typeParam[ 8 ] = p8;
		}
		
		//
		// タイプパラメータゲット　配列渡し
		//
		public int[] TypeParamGet() {
			// Returns the internal array itself, not a copy, so changes the caller makes to it
			// change this object.
			return( typeParam );
		}
		
		//
		// タイプパラメータゲット　タイプを指定して
		//
		public int TypeParamGet( CharaType type ) {
			return( typeParam[ (int)type ] );
		}
		public int TypeParamGet( int type ) {
			return( typeParam[ type ] );
		}
		
		//
		// タイプパラメータ足し算
		//
		public void TypeParamAdd( CharaTypeParam add_type ) {
			for( int i = TYPE_START; i < TYPE_MAX; i++ ) {
				// Each slot of add_type is added in place and add_type itself is left unchanged;
				// passing this object doubles every slot.
				typeParam[ i ] += add_type.TypeParamGet( i );
			}
		}
		
		//
		// タイプパラメータ足し算 指定タイプ
		//
		public void TypeParamAdd( CharaType type, int param ) {
			typeParam[ (int)type ] += param;
		}
		public void TypeParamAdd( int type, int param ) {
			typeParam[ type ] += param;
		}
		
		//
		// タイプパラメータ引き算
		//
		public void TypeParamSub( CharaTypeParam add_type ) {
			for( int i = TYPE_START; i < TYPE_MAX; i++ ) {
				typeParam[ i ] -= add_type.TypeParamGet( i );
			}
		}
		
		//
		// タイプパラメータ引き算 指定タイプ
		//
		public void TypeParamSub( CharaType type, int param ) {
			typeParam[ (int)type ] -= param;
		}
		public void TypeParamSub( int type, int param ) {
			typeParam[ type ] -= param;
		}
		
		//
		// タイプパラメータ 割合ボーナス乗算
		//
		public void TypeParamMul( int mul_param, int div_param ) {
			for( int i = TYPE_START; i < TYPE_MAX; i++ ) {
				// Multiplying before dividing keeps fractional rates. A value of 150 with mul 1200
				// and div 1000 becomes 180000 / 1000 = 180. Integer division drops the remainder,
				// and a div_param of 0 throws DivideByZeroException.
				typeParam[ i ] = ( typeParam[ i ] * mul_param ) / div_param;
			}
		}
		
		//
		// タイプチェック
		//
		public bool TypeParamCheck( CharaTypeParam check_type ) {
			for( int i = TYPE_START; i < TYPE_MAX; i++ ) {
				// The result is true only when each of slots 1 to 8 is at least the matching slot
				// of check_type; one smaller slot is enough to return false.
				if( typeParam[ i ] < check_type.TypeParamGet( i ) ) {
					return( false );
				}
			}			
			
			return( true );
		}
		
		//
		// ゼロチェック 全て0ならfalseを返す
		//
		public bool TypeParamZeroCheck() {
			for( int i = TYPE_START; i < TYPE_MAX; i++ ) {
				// The first non-zero slot ends the loop with true, so the result says whether any
				// type value is set.
				if( typeParam[ i ] != 0 ) {
					return( true );
				}
			}			
			
			return( false );
		}
	}
}
