/*
 * Reads and writes the proxy settings of the shared configuration through a working copy. The copy
 * is made with an AutoMapper map from ProxyModel onto itself: ReadProperties refreshes it from the
 * configuration, and WriteProperties stores a newly mapped object back. Nothing is validated, and
 * exceptions from either step propagate. The constructor starts from the configured object itself,
 * not a mapped one.
 */
using AutoMapper;
using System;
using Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.IClasses;
using Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.SetUp;


namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.SignUp
{
    public class ProxyProvider : IConfigurationDataProvider<ProxyModel>
    {
        private ProxyModel _proxy;

        private MapperConfiguration mapperConfiguration;
        private IMapper mapper;

        public ProxyProvider()
        {
            _proxy = ConfigurationDBulkSignerProvider.ConfigurationDBulkSignerXml.Proxy;

            mapperConfiguration = new MapperConfiguration(cfg => cfg.CreateMap<ProxyModel, ProxyModel>());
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
                _proxy = mapper.Map<ProxyModel>(ConfigurationDBulkSignerProvider.ConfigurationDBulkSignerXml.Proxy);
                result = true;
            }
            catch (Exception e)
            {
                throw e;
            }

            return result;
        }

        /// <summary>
        /// Stores a new mapped object, so the configuration and Value hold different top-level
        /// instances after the call.
        /// </summary>
        public bool WriteProperties()
        {
            bool result = false;

            try
            {
                ConfigurationDBulkSignerProvider.ConfigurationDBulkSignerXml.Proxy = mapper.Map<ProxyModel>(_proxy);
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

        public ProxyModel Value
        {
            get
            {
                return _proxy;
            }
            set
            {
                var proxy = _proxy;
            }
        }
    }
}
