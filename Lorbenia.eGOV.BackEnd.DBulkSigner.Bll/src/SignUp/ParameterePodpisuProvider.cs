/*
 * Keeps a working copy of the signature parameters from the shared configuration and stores it
 * back on write, but only after checking that the envelope identifier is set. An AutoMapper map
 * from the model type onto itself creates a new top-level object on each read and write. The
 * constructor starts from the configured object itself, and ReadProperties replaces it with a
 * mapped one. Validation failures and write exceptions end up in LastValidationErrors.
 */
using AutoMapper;
using Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.IClasses;
using Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.SetUp;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.SignUp
{
    public class ParameterePodpisuProvider : IConfigurationDataProvider<ParameterePodpisuModel>, IValidateModel
    {
        private ParameterePodpisuModel _parameterePodpisu;

        private MapperConfiguration mapperConfiguration;
        private IMapper mapper;

        /// <summary>
        /// Filled by ValidateModel and by WriteProperties on exception; each of them clears it
        /// first.
        /// </summary>
        private List<string> _lastValidationErrors = new List<string>();

        public ParameterePodpisuProvider()
        {
            _parameterePodpisu = ConfigurationDBulkSignerProvider.ConfigurationDBulkSignerXml.ParameterePodpisu;

            mapperConfiguration = new MapperConfiguration(cfg => cfg.CreateMap<ParameterePodpisuModel, ParameterePodpisuModel>());
            mapper = mapperConfiguration.CreateMapper();
        }

        /// <summary>
        /// Replaces the working model with a fresh mapping of the configuration's current values,
        /// discarding unsaved edits; mapping errors propagate.
        /// </summary>
        public bool ReadProperties()
        {
            bool result = false;

            try
            {
                _parameterePodpisu = mapper.Map<ParameterePodpisuModel>(ConfigurationDBulkSignerProvider.ConfigurationDBulkSignerXml.ParameterePodpisu);
                result = true;
            }
            catch (Exception e)
            {
                throw e;
            }

            return result;
        }

        /// <summary>
        /// Returns false without writing when validation fails. An exception during validation or
        /// mapping is caught, its message becomes the only entry in LastValidationErrors, and false
        /// is returned.
        /// </summary>
        public bool WriteProperties()
        {
            bool result = false;

            try
            {
                if(this != null)
                {
	                IEnumerable<string> errors;
	                if (!ValidateModel(out errors))
	                {
		                return false; //neuložíme ak he chyba
	                }                                      
                }                                                               

                ConfigurationDBulkSignerProvider.ConfigurationDBulkSignerXml.ParameterePodpisu = mapper.Map<ParameterePodpisuModel>(_parameterePodpisu);
                result = true;
            }
            catch (Exception e)
            {
                _lastValidationErrors.Clear();
                _lastValidationErrors.Add(e.Message);
            }

            return result;
        }
        
        /// <summary>
        /// The only rule checked is that IdObalky is non-empty. The errors argument is the same
        /// list instance that LastValidationErrors returns, so a later validation or write changes
        /// what a held enumerable yields.
        /// </summary>
        public bool ValidateModel(out IEnumerable<string> errors)
        {
            _lastValidationErrors.Clear();
            
            bool result = !string.IsNullOrEmpty(_parameterePodpisu.IdObalky);
            if (!result)
            {
                _lastValidationErrors.Add("Nezadali ste identifikátor elevného formulára. Ak neviete identifikátor formulára vypočítať zatvrďte identifikátor formulára.");
            }

            errors = _lastValidationErrors.AsEnumerable();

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

        public ParameterePodpisuModel Value
        {
            get
            {
                return _parameterePodpisu;
            }
            set
            {
                var parameterePodpisu = _parameterePodpisu;
            }
        }

        public IEnumerable<string> LastValidationErrors
        {
            get
            {
                return _lastValidationErrors;
            }
        }
    }
}
