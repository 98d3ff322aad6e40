/*
 * Serializable error payload. Members are written in ascending Order, and StackTrace may be
 * absent.
 */
namespace Lorbenia.Logging.Common.Wcf {
	using System.Runtime.Serialization;

	[DataContract]
	public class JsonError {
		[DataMember(Order = 20)]
		public string Message { get; set; }

		[DataMember(Order = 30)]
		public string ExceptionType { get; set; }

		[DataMember(Order = 50, IsRequired = false)]
		public string StackTrace { get; set; }
	}
}
