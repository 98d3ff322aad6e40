/*
 * Reads and writes the start page settings of the shared configuration through a working copy. The
 * copy is made with an AutoMapper map from StartPageModel onto itself, so edits to Value reach the
 * configuration only through WriteProperties. The constructor takes the configured object itself;
 * ReadProperties replaces it with a mapped one. There is no validation, and exceptions from
 * reading or writing propagate to the caller.
 */
using AutoMapper;
using Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.IClasses;
using Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.SetUp;
using System;

namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.SignUp
{
    public class StartPageProvider : IConfigurationDataProvider<StartPageModel>
    {
        private StartPageModel _startPage;

        private MapperConfiguration mapperConfiguration;
        private IMapper mapper;

        public StartPageProvider()
        {
            _startPage = ConfigurationDBulkSignerProvider.ConfigurationDBulkSignerXml.StartPage;

            mapperConfiguration = new MapperConfiguration(cfg => cfg.CreateMap<StartPageModel, StartPageModel>());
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
                _startPage = mapper.Map<StartPageModel>(ConfigurationDBulkSignerProvider.ConfigurationDBulkSignerXml.StartPage);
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
                ConfigurationDBulkSignerProvider.ConfigurationDBulkSignerXml.StartPage = mapper.Map<StartPageModel>(_startPage);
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

        public StartPageModel Value
        {
            get
            {
                return _startPage;
            }
            set
            {
                var startPage = _startPage;
            }
        }
    }
}
