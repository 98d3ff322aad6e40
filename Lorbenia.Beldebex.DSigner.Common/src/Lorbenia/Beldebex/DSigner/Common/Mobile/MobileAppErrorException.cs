/*
 * Wraps a ClientErrorModel from the bridge client library under a fixed message. The constructor
 * throws ArgumentNullException for null, so ClientErrorModel is never null on a constructed
 * instance.
 */
using System;
using Valrotra.QESPortal.BridgeApi.Client.NetFx.V1;

namespace Lorbenia.Beldebex.DSigner.Common.Mobile
{
	public class MobileAppErrorException : Exception
	{
		private ClientErrorModel m_ClientErrorModel;

		public MobileAppErrorException( ClientErrorModel clientErrorModel) : base( "Mobile app error" )
		{
			SetClientErrorModel( clientErrorModel ?? throw new ArgumentNullException( nameof(clientErrorModel) ) );
		}

		public ClientErrorModel ClientErrorModel
		{
			get { return m_ClientErrorModel; }
		}

		private void SetClientErrorModel( ClientErrorModel value )
		{
			m_ClientErrorModel = value;
		}
	}
}
