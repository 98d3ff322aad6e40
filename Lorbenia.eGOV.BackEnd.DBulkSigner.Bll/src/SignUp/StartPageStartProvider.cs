/*
 * Reads and writes the start page start settings of the shared configuration through a working
 * copy. The copy is made with an AutoMapper map from StartPageStartModel onto itself, so edits
 * reach the configuration only through WriteProperties. There is no validation, and exceptions
 * propagate. Unlike the other providers, the constructor casts the configured value explicitly.
 */
using AutoMapper;
using Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.IClasses;
using Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.SetUp;
using System;

namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.SignUp
{
    public class StartPageStartProvider : IConfigurationDataProvider<StartPageStartModel>
    {
        private StartPageStartModel _startPageStart;

        private MapperConfiguration mapperConfiguration;
        private IMapper mapper;

        public StartPageStartProvider()
        {
            // The explicit cast throws InvalidCastException at construction if the configured
            // object is not a StartPageStartModel.
            _startPageStart = (StartPageStartModel)ConfigurationDBulkSignerProvider.ConfigurationDBulkSignerXml.StartPageStart;

            mapperConfiguration = new MapperConfiguration(cfg => cfg.CreateMap<StartPageStartModel, StartPageStartModel>());
            mapper = mapperConfiguration.CreateMapper();
        }

        /// <summary>
        /// Discards unsaved edits to Value by mapping again from the configuration.
        /// </summary>
        public bool ReadProperties()
        {
            bool result = false;

            try
            {
                _startPageStart = mapper.Map<StartPageStartModel>(ConfigurationDBulkSignerProvider.ConfigurationDBulkSignerXml.StartPageStart);
                result = true;
            }
            catch (Exception e)
            {
                throw e;
            }

            return result;
        }

        /// <summary>
        /// Stores a newly mapped object, so the configuration and Value hold different top-level
        /// instances afterwards.
        /// </summary>
        public bool WriteProperties()
        {
            bool result = false;

            try
            {
                ConfigurationDBulkSignerProvider.ConfigurationDBulkSignerXml.StartPageStart = mapper.Map<StartPageStartModel>(_startPageStart);
                result = true;
            }
            catch (Exception e)
            {
                throw e;
            }

            return result;
        }

        public void ActionAfterRead()
        {
            throw new NotImplementedException();
        }

        public void ActionBeforeWrite()
        {
            throw new NotImplementedException();
        }

        public StartPageStartModel Value
        {
            get
            {
                return _startPageStart;
            }
            set
            {
                var startPageStart = _startPageStart;
            }
        }
    }
}
