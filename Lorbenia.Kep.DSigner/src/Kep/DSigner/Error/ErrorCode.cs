namespace Lorbenia.Kep.DSigner.Error
{
    /// <summary>
    /// Error codes
    /// </summary>
    public enum ErrorCode
    {
        /// <summary>
        /// No error
        /// </summary>
        SUCCESSFUL = 0,

        /// <summary>
        /// Unspecified error
        /// </summary>
        UNKNOWN_ERROR = 504,

        /// <summary>
        /// Initialization failed
        /// </summary>
        INIT_FAILED = 100,

        /// <summary>
        /// Signer not set
        /// </summary>
        SIGNER_NOT_SET = 101,

        /// <summary>
        /// Error in signed XML file
        /// </summary>
        SIGNED_XML_ERROR = 106,

        /// <summary>
        /// Signing failed
        /// </summary>
        SIGN_FAILED = 107,

        /// <summary>
        /// Certificate init error
        /// </summary>
        CERT_INIT_ERROR = 108,

        /// <summary>
        /// Unsupported data objects
        /// </summary>
        UNSUPPORTED_DATA_OBJECTS = 109,

        /// <summary>
        /// Validation of data objects failed
        /// </summary>
        OBJECTS_VALIDATION_FAILED = 110,

        /// <summary>
        /// Certificate parameter is empty
        /// </summary>
        PARAM_CERT_EMPTY = 115,

        /// <summary>
        /// Verification error
        /// </summary>
        VERIFY_ERROR = 118,

        /// <summary>
        /// Verification failed
        /// </summary>
        VERIFY_FAILED = 119,

        /// <summary>
        /// Certificate rules are empty
        /// </summary>
        CERT_RULES_EMPTY = 122,

        /// <summary>
        /// Incorrect length
        /// </summary>
        PARAM_LENGTH = 123,

        /// <summary>
        /// Incorrect certificate
        /// </summary>
        PARAM_INVALID_CERT = 124,

        /// <summary>
        /// Empty slot
        /// </summary>
        EMPTY_SLOT = 125,

        /// <summary>
        /// Either UID or AutCode is specified
        /// </summary>
        PARAM_AUTH_INCORRECT = 126,

        /// <summary>
        /// Digest parameter is empty
        /// </summary>
        PARAM_DIGEST_EMPTY = 127,

        /// <summary>
        /// Nothing to sign
        /// </summary>
        NOTHING_TO_SIGN = 128,

        /// <summary>
        /// Empty signature identifier
        /// </summary>
        SIGNATURE_ID_EMPTY = 129,

        /// <summary>
        /// Incorrect signature identifier format
        /// </summary>
        SIGNATURE_ID_INCORRECT = 130,

        /// <summary>
        /// Signature identifier already used
        /// </summary>
        SIGNATURE_ID_DUPLICITY = 131,

        /// <summary>
        /// Object identifier already used
        /// </summary>
        OBJECT_ID_DUPLICITY = 132,

        /// <summary>
        /// Incorrect object type
        /// </summary>
        UNKNOWN_OBJECT_TYPE = 133,

        /// <summary>
        /// Object processing error
        /// </summary>
        OBJECT_PROCESSING_ERROR = 134,

        /// <summary>
        /// Incorrect object
        /// </summary>
        UNKNOWN_OBJECT = 135,

        /// <summary>
        /// Incorrect container identifier
        /// </summary>
        APPID_ERROR = 136,

        /// <summary>
        /// Error in object
        /// </summary>
        OBJECT_ERROR = 137,

        /// <summary>
        /// Error in signing policy
        /// </summary>
        SIGPOLICY_ERROR = 138,

        /// <summary>
        /// Incorrect envelope identifier
        /// </summary>
        ENVELOPE_ID_INCORRECT = 139,

        /// <summary>
        /// Envelope identifier already used
        /// </summary>
        ENVELOPE_ID_DUPLICITY = 140,

        /// <summary>
        /// Incorrect URI of envelope
        /// </summary>
        ENVELOPE_URI_INCORRECT = 141,

        /// <summary>
        /// Digest algorithm not listed in signature policy
        /// </summary>
        DIGESTALG_SIGPOLICY_ERROR = 142,

        /// <summary>
        /// Signature algorithm not listed in signature policy
        /// </summary>
        SIGALG_SIGPOLICY_ERROR = 143,

        /// <summary>
        /// Default digest algorithm not listed in signature policy
        /// </summary>
        DEFDIGESTALG_EMPTY = 144,

        /// <summary>
        /// Pin interrupt
        /// </summary>
        PIN_INTERRUPT = 145,

        /// <summary>
        /// Incorrect or unsupported conformance level
        /// </summary>
        UNSUPPORTED_CONFORMANCE_LEVEL = 201,

        /// <summary>
        /// Invalid password
        /// </summary>
        INVALID_PASSWORD = 202,

        /// <summary>
        /// Invalid conformance level
        /// </summary>
        INVALID_CONFORMANCE = 203,

        /// <summary>
        /// Invalid version of source PDF file
        /// </summary>
        INVALID_PDF_VERSION = 204,

        /// <summary>
        /// Error coverting PDF file
        /// </summary>
        PDFCONVERT_ERROR = 205,

        /// <summary>
        /// Invalid signature appearance parameter
        /// </summary>
        PARAM_SIGAPPEARANCE_INVALID = 206,

        /// <summary>
        /// Time stamping server error
        /// </summary>
        TS_PROCESSING_ERROR = 300
    }
}
