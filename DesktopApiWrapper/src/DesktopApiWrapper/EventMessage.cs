/*
 * Builds outgoing JSON event messages with a header and a body. Each subclass accepts one typed
 * event-args class, and the base constructor checks the name and args, stores the args, and then
 * calls the subclass override to produce the body string. The body is computed once and stored in
 * a readonly field, so MessageBody returns that stored string unless a subclass overrides it.
 * MessageHeader is rebuilt on every read from MessageName and MessageBody and gives three lines:
 * content type, X-Type and Content-length. Null payload objects become the JSON literal null, and
 * scalar payloads are wrapped in small contract objects.
 */
using System;
using System.Text;
using QuickRest;

// ReSharper disable InconsistentNaming
namespace DesktopApiWrapper
{
    /// <summary>
    /// Base for outgoing JSON messages; the body is serialized once at construction and reused by
    /// the header.
    /// </summary>
    public abstract class EventMessage
    {
        /// <summary>
        /// Assigned in the base constructor before the body is serialized, which is what lets
        /// overrides read it while derived constructors have not yet run.
        /// </summary>
        protected readonly EventArgs m_Args;
        /// <summary>
        /// Holds the serialized body for the object's lifetime; changes made to the args object
        /// after construction never reach it.
        /// </summary>
        protected readonly string m_MessageBody;

        protected abstract string GetSerializedMessageBody();

        protected EventMessage(string messageName, EventArgs args)
        {
            // A whitespace-only name such as " " is rejected as well, also with
            // ArgumentNullException.
            if(String.IsNullOrWhiteSpace(messageName)) 
                throw new ArgumentNullException("messageName");
            if(args == null) 
                throw new ArgumentNullException("args");

            // The order of these assignments matters: m_Args must be set before
            // GetSerializedMessageBody runs below, or every override would see null.
            MessageName = messageName;
            m_Args = args;
            // Calls the abstract override from the base constructor, so derived constructors have
            // not run yet; overrides must read only m_Args.
            m_MessageBody = GetSerializedMessageBody();
        }

        public string MessageName { get; private set; }

        public virtual string MessageBody
        {
            get { return m_MessageBody; }
        }

        /// <summary>
        /// Reads MessageBody through the virtual property, so an override of MessageBody also
        /// changes the reported length. For example, name "OrderUpdate" with body "null" gives
        /// X-Type: OrderUpdate and Content-length: 4.
        /// </summary>
        public virtual string MessageHeader
        {
            get
            {
                var sb = new StringBuilder();
                // AppendLine ends each line with Environment.NewLine, so the header's line endings
                // follow the platform.
                sb.AppendLine("Content-type: application/json");
                sb.AppendLine(String.Format("X-Type: {0}", MessageName));
                // Content-length counts the body's UTF-8 bytes, as the body goes out in UTF-8.
                sb.AppendLine(String.Format("Content-length: {0}", Encoding.UTF8.GetByteCount(MessageBody)));
                return sb.ToString();
            }
        }
    }

    public class OrderEventMessage : EventMessage
    {
        public OrderEventMessage(string messageName, OrderEventArgs args) : base(messageName, args)
        { }

        /// <summary>
        /// The as-cast cannot yield null here, because the constructor accepts only OrderEventArgs
        /// and the base constructor rejects null.
        /// </summary>
        private OrderEventArgs Args { get { return m_Args as OrderEventArgs; } }

        protected override string GetSerializedMessageBody()
        {
            // A missing order is sent as the JSON literal null rather than an empty body.
            return Args.Order != null ? Serializers.Serialize(Args.Order) : "null"; 
        }
    }

    public class PositionEventMessage : EventMessage
    {
        public PositionEventMessage(string messageName, PositionEventArgs args) : base(messageName, args)
        { }

        private PositionEventArgs Args { get { return m_Args as PositionEventArgs; } }

        protected override string GetSerializedMessageBody()
        {
            // Same null handling as orders: a missing position is sent as the literal null.
            return Args.Position != null ? Serializers.Serialize(Args.Position) : "null"; 
        }
    }

    public class PositionStrategyGroupEventMessage : EventMessage
    {
        public PositionStrategyGroupEventMessage(string messageName, PositionStrategyGroupEventArgs args) : base(messageName, args)
        { }

        private PositionStrategyGroupEventArgs Args { get { return m_Args as PositionStrategyGroupEventArgs; } }

        protected override string GetSerializedMessageBody()
        {
            // A missing group is likewise sent as null rather than an empty body.
            return Args.PositionStrategyGroup != null ? Serializers.Serialize(Args.PositionStrategyGroup) : "null"; 
        }
    }

    public class OrderHistoryEventMessage : EventMessage
    {
        public OrderHistoryEventMessage(string messageName, OrderHistoryEventArgs args) : base(messageName, args)
        { }

        private OrderHistoryEventArgs Args { get { return m_Args as OrderHistoryEventArgs; } }

        protected override string GetSerializedMessageBody()
        {
            // A missing order history is sent as null.
            return Args.OrderHistory != null ? Serializers.Serialize(Args.OrderHistory) : "null"; 
        }
    }

    public class AccountEventMessage : EventMessage
    {
        public AccountEventMessage(string messageName, AccountEventArgs args) : base(messageName, args)
        { }

        private AccountEventArgs Args { get { return m_Args as AccountEventArgs; } }

        protected override string GetSerializedMessageBody()
        {
            // A missing account is sent as null.
            return Args.Account != null ? Serializers.Serialize(Args.Account) : "null"; 
        }
    }

    public class ErrorCodeMessage : EventMessage
    {
        public ErrorCodeMessage(string messageName, ErrorCodeEventArgs args) : base(messageName, args)
        { }

        private ErrorCodeEventArgs Args { get { return m_Args as ErrorCodeEventArgs; } }

        protected override string GetSerializedMessageBody()
        {
            // Scalar values are wrapped in a small contract so the body is always a JSON object.
            var ec = new Int32Value {Value = Args.ErrorCode};
            return Serializers.Serialize(ec); 
        }
    }

    public class MessageEventMessage : EventMessage
    {
        public MessageEventMessage(string messageName, MessageEventArgs args) : base(messageName, args)
        { }

        private MessageEventArgs Args { get { return m_Args as MessageEventArgs; } }

        protected override string GetSerializedMessageBody()
        {
            // The message text goes into the value contract as given, with no trimming or empty
            // check.
            var me = new StringValue {Value = Args.Message};
            return Serializers.Serialize(me); 
        }
    }

    public class NameChangeEventMessage : EventMessage
    {
        public NameChangeEventMessage(string messageName, NameChangeEventArgs args) : base(messageName, args)
        { }

        private NameChangeEventArgs Args { get { return m_Args as NameChangeEventArgs; } }

        protected override string GetSerializedMessageBody()
        {
            // Both names travel in one NameChange object, so the receiver gets the old and new
            // values together in a single body.
            var nc = new NameChange {OldName = Args.OldName, NewName = Args.NewName};
            return Serializers.Serialize(nc); 
        }
    }

    public class StringEventMessage : EventMessage
    {
        public StringEventMessage(string messageName, StringEventArgs args) : base(messageName, args)
        { }

        private StringEventArgs Args { get { return m_Args as StringEventArgs; } }

        protected override string GetSerializedMessageBody()
        {
            // Uses the same value wrapper as MessageEventMessage; only the message name
            // distinguishes the two on the wire.
            var se = new StringValue() {Value = Args.Value};
            return Serializers.Serialize(se); 
        }
    }

    public class HealthUpdateEventMessage : EventMessage
    {
        public HealthUpdateEventMessage(string messageName, HealthUpdateEventArgs args) : base(messageName, args)
        { }

        private HealthUpdateEventArgs Args { get { return m_Args as HealthUpdateEventArgs; } }

        protected override string GetSerializedMessageBody()
        {
            // Index and State are sent as their string forms.
            var hu = new HealthUpdateValue {Index = Args.Index.ToString(), State = Args.State.ToString()}; 
            return Serializers.Serialize(hu); 
        }
    }

    public class AlertEventMessage : EventMessage
    {
        public AlertEventMessage(string messageName, AlertEventArgs args) : base(messageName, args)
        { }

        private AlertEventArgs Args { get { return m_Args as AlertEventArgs; } }

        protected override string GetSerializedMessageBody()
        {
            // A missing alert is sent as null.
            return Args.Alert != null ? Serializers.Serialize(Args.Alert) : "null"; 
        }
    }

    public class EmptyEventMessage : EventMessage
    {
        /// <summary>
        /// EventArgs.Empty stands in for the absent payload so that the base constructor's null
        /// check passes.
        /// </summary>
        public EmptyEventMessage(string messageName) : base(messageName, System.EventArgs.Empty)
        { }

        protected override string GetSerializedMessageBody()
        {
            // Empty body, so the header reports a Content-length of 0.
            return string.Empty; 
        }
    }
}
