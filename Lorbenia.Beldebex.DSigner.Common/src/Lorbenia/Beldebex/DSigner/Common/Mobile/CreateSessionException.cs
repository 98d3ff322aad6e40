/*
 * Carries the raw response data from a failed session creation under a fixed message. The data is
 * set once in the constructor, may be null, and is read-only afterwards.
 */
using System;

namespace Lorbenia.Beldebex.DSigner.Common.Mobile
{
    public class CreateSessionException : Exception
    {
        private string m_ResponseData;

        public CreateSessionException( string responseData ) : base( "Failed to create session in Mobile App Bridge" )
        {
            SetResponseData( responseData );
        }

        public string ResponseData
        {
            get { return m_ResponseData; }
        }

        private void SetResponseData( string value )
        {
            m_ResponseData = value;
        }
    }
}
