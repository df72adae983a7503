using System;

namespace CalreTo.SummonRoad
{
	public partial class ConnecterDummyServer
	{
		/// <summary>
		/// ダミーデータ送信のラッパーインターフェース
		/// (moved here from ConnecterDummyServer.LocalAnswerVariant.cs, which is not built)
		/// </summary>
		public interface IDummyRequest<T>
		{
			/// <summary>
			/// Called with the dummy response. The wrappers in this class invoke it without a null
			/// check, so a null success throws inside the callback.
			/// </summary>
			System.Action<T> Success { get; set; }
			/// <summary>
			/// Handed to the dummy request as is. This class adds no listener notification on the
			/// error path.
			/// </summary>
			RpcoderErrorHandler Error { get; set; }
		}
	}
}
