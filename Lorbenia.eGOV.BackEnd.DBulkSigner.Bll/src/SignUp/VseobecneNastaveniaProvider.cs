/*
 * Gives callers the general settings section of the shared DBulkSigner configuration through
 * Value. ReadProperties replaces the held model with an AutoMapper copy of the configuration
 * section. WriteProperties stores a copy of the held model back into the configuration, so edits
 * made through Value reach the configuration only after a write. The hook methods do nothing, and
 * the Value setter discards what is assigned.
 */
using Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.SignUp;
using Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.IClasses;
using Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.SetUp;
using System;
using AutoMapper;

namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.SignUp
{
    /// <summary>
    /// Trieda poskytovateľ nastaveni všeobecných akcii
    /// </summary>
    public class VseobecneNastaveniaProvider : IConfigurationDataProvider<VseobecneNastaveniaModel>
    {
        private VseobecneNastaveniaModel _settingNode;

        private readonly MapperConfiguration _config;
        private readonly IMapper _mapper;

        public VseobecneNastaveniaProvider()
        {
            // Until ReadProperties runs, Value is the configuration's own object rather than a
            // copy, so changes to it show up in the configuration at once.
            this._settingNode = ConfigurationDBulkSignerProvider.ConfigurationDBulkSignerXml.VseobecneNastavenia;

             // A self-to-self map, so each Map call builds a new instance carrying the same
             // property values.
             _config = new MapperConfiguration(cfg => { cfg.CreateMap<VseobecneNastaveniaModel, VseobecneNastaveniaModel>(); });
             _mapper = _config.CreateMapper();
        }

        public bool ReadProperties()
        {
            bool result = false;

            try
            {
                this._settingNode = _mapper.Map<VseobecneNastaveniaModel>(ConfigurationDBulkSignerProvider.ConfigurationDBulkSignerXml.VseobecneNastavenia);

                // Both methods either return true or throw; neither ever returns false.
                result = true;
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return result;
        }

        public bool WriteProperties()
        {
            bool result = false;

            try
            {
                ConfigurationDBulkSignerProvider.ConfigurationDBulkSignerXml.VseobecneNastavenia = _mapper.Map<VseobecneNastaveniaModel>(_settingNode);
                
                result = true;
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return result;
        }

        public void ActionAfterRead()
        {
        }

        public void ActionBeforeWrite()
        {
        }

        public VseobecneNastaveniaModel Value
        {
            get
            {
                return _settingNode;
            }
            set
            {
            }
        }
    }
}
