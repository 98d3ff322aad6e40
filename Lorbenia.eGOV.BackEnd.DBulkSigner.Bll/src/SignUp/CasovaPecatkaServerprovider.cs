using System;
using System.Collections.Generic;
using System.Linq;
using Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.Common;
using Lorbenia.eGOV.BackEnd.DBulkSigner.Dol;
using Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.IClasses;
using Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.SetUp;
using AutoMapper;


namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.SignUp
{
    /// <summary>
    /// Trieda pre Nastavenia servera casovej pecatky
    /// <created>26/07/2019</created>
    /// </summary>
    public class CasovaPecatkaServerProvider : IConfigurationDataProvider<CasovaPecatkaServerModel>
    {
        /// <summary>
        /// Hodnoty nastaveni
        /// </summary>
        private CasovaPecatkaServerModel model;
        MapperConfiguration mapperConfiguration;
        IMapper mapper;

        /// <summary>
        /// Konstruktor pre Casova pecatka server provider
        /// </summary>
        public CasovaPecatkaServerProvider()
        {
            // The constructor takes the shared configuration model as is, without decryption. The
            // password is decrypted only after ReadProperties.
            this.model = ConfigurationDBulkSignerProvider.ConfigurationDBulkSignerXml.CasovaPecatkaServer;

            mapperConfiguration = new MapperConfiguration(cfg =>
            {
                cfg.CreateMap<CasovaPecatkaServerModel, CasovaPecatkaServerModel>();
                // Copies the server entries too, so a copy's passwords are its own.
                cfg.CreateMap<CasovaPecatkaServerItem, CasovaPecatkaServerItem>();
            });

            mapper = mapperConfiguration.CreateMapper();
        }

        /// <summary>
        /// Desifruj heslo aktivneho servera
        /// </summary>
        void DecryptPassword()
        {
            // Only the server whose Nazov equals ActiveTimeServer is touched. If two servers share
            // that name, SingleOrDefault throws.
            var currentCasovaPecatkaServer = model.Servers.SingleOrDefault(x => x.Nazov.Equals(model.ActiveTimeServer));

            try
            {
                // The password is kept only for password authentication with a non-empty value.
                // Any other case, or a failed decryption, leaves it empty instead of throwing.
                if (!string.IsNullOrEmpty(currentCasovaPecatkaServer.Heslo) 
                    && currentCasovaPecatkaServer.TypeAuthentifikacnyCertifikat == AuthentifikacnyCertifikat.PFS)
                {
                    var stringCipher = new StringCipher();

                    // Protected like the basic-auth password; a value saved with the earlier cipher
                    // is still read.
                    currentCasovaPecatkaServer.Heslo = PasswordProtectionHelper.Decrypt(currentCasovaPecatkaServer.Heslo)
                        ?? stringCipher.Decrypt(currentCasovaPecatkaServer.Heslo);
                }
                else
                {
                    currentCasovaPecatkaServer.Heslo = string.Empty;
                }
            }
            catch (Exception)
            {
                currentCasovaPecatkaServer.Heslo = string.Empty;
            }
        }

        /// <summary>
        /// Zasifruj heslo aktivneho servera
        /// </summary>
        void EncryptPassword()
        {
            // After this runs, the model holds ciphertext. WriteProperties runs it on a copy of the
            // model, so Value keeps the plain password.
            var currentCasovaPecatkaServer = model.Servers.SingleOrDefault(x => x.Nazov.Equals(model.ActiveTimeServer));

            try
            {
                if (!string.IsNullOrEmpty(currentCasovaPecatkaServer.Heslo) 
                    && currentCasovaPecatkaServer.TypeAuthentifikacnyCertifikat == AuthentifikacnyCertifikat.PFS)
                {
                    currentCasovaPecatkaServer.Heslo = PasswordProtectionHelper.Encrypt(currentCasovaPecatkaServer.Heslo);
                }
                else
                {
                    currentCasovaPecatkaServer.Heslo = string.Empty;
                }
            }
            catch (Exception)
            {
                currentCasovaPecatkaServer.Heslo = string.Empty;
            }
        }

        /// <summary>
        /// Nacitaj nastaveni z xml suboru
        /// </summary>
        public bool ReadProperties()
        {
            var success = false;
            try
            {
                // The mapping must run before ActionAfterRead, because decryption works on
                // this.model. Any exception yields false.
                this.model = mapper.Map<CasovaPecatkaServerModel>(ConfigurationDBulkSignerProvider.ConfigurationDBulkSignerXml.CasovaPecatkaServer);
                ActionAfterRead();
                success = true;
            }
            catch (Exception)
            {
            }
            return success;
        }

        /// <summary>
        /// Zapis TSA politik do xml
        /// </summary>
        void SaveTsaPolicies()
        {
            var tsaPolicies = new TSAPolicies();
            var tsaPolicyList = new List<TSAPoliciesTSAPolicy>();
            var tsaPolicy = new TSAPoliciesTSAPolicy();
            // Value returns the model with the plain password. Exactly one policy is written, and
            // only for the active server.
            var currentCasovaPecatkaServer = Value.Servers.SingleOrDefault(x => x.Nazov.Equals(Value.ActiveTimeServer));

            tsaPolicy.TSAPolicyID = currentCasovaPecatkaServer.IdentifikatotTSAPolitiky;
            // Every algorithm in the time-stamp codebook is allowed as a message-imprint
            // algorithm.
            tsaPolicy.MessageImprintAlgorithmConstraints = AlgorithmDigitalTimeStamp.AlgorithmDigitalTimeStampCodeBook.Select(x => x.Value).ToArray();
            tsaPolicyList.Add(tsaPolicy);
            tsaPolicies.TSAPolicy = tsaPolicyList.ToArray();

            new TsaPoliciesProvider(tsaPolicies).SaveTsaPolicies();
        }

        /// <summary>
        /// Zapis nastaveni do xml
        /// </summary>
        public bool WriteProperties()
        {
            var success = false;
            try
            {
                // Encryption runs on a copy that becomes the stored configuration, so it gets
                // ciphertext, never the plain password, and the model stays plain for a later write.
                var plainModel = model;
                model = mapper.Map<CasovaPecatkaServerModel>(plainModel);
                ActionBeforeWrite();
                ConfigurationDBulkSignerProvider.ConfigurationDBulkSignerXml.CasovaPecatkaServer = model;
                model = plainModel;
                // If this throws, the configuration above is already replaced, yet the method
                // still returns false.
                SaveTsaPolicies();
                success = true;
            }
            catch (Exception)
            {
            }
            return success;
        }

        /// <summary>
        /// Volane po nacitani nastaveni
        /// </summary>
        public void ActionAfterRead()
        {
            DecryptPassword();
        }

        /// <summary>
        /// Volane pred zapisom nastaveni
        /// </summary>
        public void ActionBeforeWrite()
        {
            EncryptPassword();
        }

        /// <summary>
        /// Hodnoty nastaveni
        /// </summary>
        public CasovaPecatkaServerModel Value
        {
            get { return model; }
            set
            {
                var a = model;
            }
        }
    }
}
