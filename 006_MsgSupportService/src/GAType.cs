/*
 * Declares GAType as a protobuf contract enum for serialized messages.
 */
using ProtoBuf;
using global::System.Diagnostics.CodeAnalysis;
using global::System.Runtime.CompilerServices;
namespace MsgSupportService
{
	[ProtoContract(Name = "GAType")]
	public enum GAType
	{
		/// <summary>
		/// Values number from zero in order, so reordering changes serialized data.
		/// </summary>
		None,
		GA4Id,
		Multi,
		CoreFunc,
		Login
	}
}
