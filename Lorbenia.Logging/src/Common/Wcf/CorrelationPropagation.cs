/*
 * Wires the correlation message inspector into WCF clients and services from wherever the behavior
 * is declared: on a contract interface, a service class, a single operation, or an endpoint
 * through configuration. Each client or dispatch hook first checks the target runtime for an
 * existing CorrelationPropagationMessageInspector and adds one only if none is there. Declaring
 * the behavior at several levels therefore still leaves one inspector per runtime. The
 * service-level hook does not touch runtimes itself; it adds a CorrelationPropagationBehavior to
 * each endpoint. CorrelationPropagationExtension exposes the same behavior to configuration files.
 */
using System;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Configuration;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

namespace Lorbenia.Logging.Common.Wcf
{
    /// <summary>
    /// Allowed on classes, methods and interfaces, which match the service, operation and contract
    /// behavior roles. The endpoint role is reached through CorrelationPropagationBehavior
    /// instances instead.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method | AttributeTargets.Interface)]
    public class CorrelationPropagationAttribute : Attribute, IContractBehavior, IOperationBehavior, IServiceBehavior, IEndpointBehavior
    {
        // IOperationBehavior

        public void AddBindingParameters(OperationDescription operationDescription, BindingParameterCollection bindingParameters)
        {
        }

        /// <summary>
        /// Installs the inspector on clientOperation.Parent, the client runtime shared by the
        /// proxy's operations. Marking one operation therefore puts the inspector on every message
        /// sent through that runtime.
        /// </summary>
        public void ApplyClientBehavior(OperationDescription operationDescription, ClientOperation clientOperation)
        {
            if (clientOperation.Parent.MessageInspectors.OfType<CorrelationPropagationMessageInspector>().Any() == false)
            {
                clientOperation.Parent.MessageInspectors.Add(new CorrelationPropagationMessageInspector());
            }
        }

        /// <summary>
        /// Mirrors the client case, but on the dispatch runtime that owns this operation.
        /// </summary>
        public void ApplyDispatchBehavior(OperationDescription operationDescription, DispatchOperation dispatchOperation)
        {
            if (dispatchOperation.Parent.MessageInspectors.OfType<CorrelationPropagationMessageInspector>().Any() == false)
            {
                dispatchOperation.Parent.MessageInspectors.Add(new CorrelationPropagationMessageInspector());
            }
        }

        public void Validate(OperationDescription operationDescription)
        {
        }

        // IServiceBehavior

        public void AddBindingParameters(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase, System.Collections.ObjectModel.Collection<ServiceEndpoint> endpoints, BindingParameterCollection bindingParameters)
        {
        }

        /// <summary>
        /// Each endpoint is checked for an existing CorrelationPropagationBehavior, so a behavior
        /// already added through configuration is not added twice. The inspector itself is
        /// installed by that behavior's endpoint hook.
        /// </summary>
        public void ApplyDispatchBehavior(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
            foreach (ServiceEndpoint endpoint in serviceDescription.Endpoints)
            {
                if (endpoint.EndpointBehaviors.OfType<CorrelationPropagationBehavior>().Any() == false)
                {
                    endpoint.EndpointBehaviors.Add(new CorrelationPropagationBehavior());
                }
            }
        }

        public void Validate(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
        }

        // IEndpointBehavior

        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
        {
        }

        /// <summary>
        /// The endpoint and contract hooks target the same client collection, and the shared
        /// duplicate check keeps a single inspector when both apply.
        /// </summary>
        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
            if (clientRuntime.ClientMessageInspectors.OfType<CorrelationPropagationMessageInspector>().Any() == false)
            {
                clientRuntime.ClientMessageInspectors.Add(new CorrelationPropagationMessageInspector());
            }
        }

        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
            if (endpointDispatcher.DispatchRuntime.MessageInspectors.OfType<CorrelationPropagationMessageInspector>().Any() == false)
            {
                endpointDispatcher.DispatchRuntime.MessageInspectors.Add(new CorrelationPropagationMessageInspector());
            }
        }

        public void Validate(ServiceEndpoint endpoint)
        {
        }

        // IContractBehavior

        public void AddBindingParameters(ContractDescription contractDescription, ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyClientBehavior(ContractDescription contractDescription, ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
            if (clientRuntime.ClientMessageInspectors.OfType<CorrelationPropagationMessageInspector>().Any() == false)
            {
                clientRuntime.ClientMessageInspectors.Add(new CorrelationPropagationMessageInspector());
            }
        }

        public void ApplyDispatchBehavior(ContractDescription contractDescription, ServiceEndpoint endpoint, DispatchRuntime dispatchRuntime)
        {
            if (dispatchRuntime.MessageInspectors.OfType<CorrelationPropagationMessageInspector>().Any() == false)
            {
                dispatchRuntime.MessageInspectors.Add(new CorrelationPropagationMessageInspector());
            }
        }

        public void Validate(ContractDescription contractDescription, ServiceEndpoint endpoint)
        {
        }
    }

    /// <summary>
    /// Concrete type added to endpoints by configuration and by the service-level hook; it inherits
    /// every hook unchanged.
    /// </summary>
    public class CorrelationPropagationBehavior : CorrelationPropagationAttribute
    {
    }

    /// <summary>
    /// Lets WCF configuration attach the behavior to endpoints; BehaviorType reports the type that
    /// CreateBehavior builds.
    /// </summary>
    public class CorrelationPropagationExtension : BehaviorExtensionElement
    {
        public override Type BehaviorType
        {
            get { return typeof(CorrelationPropagationBehavior); }
        }

        protected override object CreateBehavior()
        {
            return new CorrelationPropagationBehavior();
        }
    }
}
