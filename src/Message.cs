/*
 * Maps the message board's two tables to tracked objects: a context class that opens the database
 * connection and exposes one query set per table, plus a Message and a Vote entity class. Callers
 * create entities with the static factory methods, add them through the context, and the context
 * writes them out when its changes are saved. Every property setter brackets its assignment with
 * change reports so the context knows which columns changed. Message and Vote are joined by one
 * relationship, reachable as Message.Votes on one side and Vote.Message or Vote.MessageReference
 * on the other. All three constructors turn on lazy loading, so those links fill themselves from
 * the database on first access.
 */
[assembly: global::System.Data.Objects.DataClasses.EdmSchemaAttribute()]
[assembly: global::System.Data.Objects.DataClasses.EdmRelationshipAttribute("MessageBoardModel", "FK_Votes_Messages", "Messages", global::System.Data.Metadata.Edm.RelationshipMultiplicity.One, typeof(MessageBoard.DAL.Message), "Votes", global::System.Data.Metadata.Edm.RelationshipMultiplicity.Many, typeof(MessageBoard.DAL.Vote), true)]

namespace MessageBoard.DAL
{
    #region Contexts
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    public class MessageBoardEntities : global::System.Data.Objects.ObjectContext
    {
        /// <summary>
        /// Initializes a new MessageBoardEntities object using the connection string found in the 'MessageBoardEntities' section of the application configuration file.
        /// </summary>
        public MessageBoardEntities() : 
                base("name=MessageBoardEntities", "MessageBoardEntities")
        {
            // Lazy loading lets Message.Votes and Vote.Message query the database the first time
            // they are read while this context is open; each constructor sets it, so every
            // instance starts with it on. The second base argument is the default container name,
            // which lets entity set names such as "Messages" be used without a container prefix.
            this.ContextOptions.LazyLoadingEnabled = true;
        }
        /// <summary>
        /// Initialize a new MessageBoardEntities object.
        /// </summary>
        public MessageBoardEntities(string connectionString) : 
                base(connectionString, "MessageBoardEntities")
        {
            // The string may be a full entity connection string or a "name=..." reference to a
            // configured one; the container name stays fixed either way.
            this.ContextOptions.LazyLoadingEnabled = true;
        }
        /// <summary>
        /// Initialize a new MessageBoardEntities object.
        /// </summary>
        public MessageBoardEntities(global::System.Data.EntityClient.EntityConnection connection) : 
                base(connection, "MessageBoardEntities")
        {
            // Uses a connection the caller has already built, with the same container name and
            // lazy loading as the other constructors.
            this.ContextOptions.LazyLoadingEnabled = true;
        }
        /// <summary>
        /// Cached on first use by the Messages property, so every read returns the same set bound
        /// to this context.
        /// </summary>
        private global::System.Data.Objects.ObjectSet<Message> _Messages;
        /// <summary>
        /// There are no comments for Messages in the schema.
        /// </summary>
        public global::System.Data.Objects.ObjectSet<Message> Messages
        {
            get
            {
                // Created on first read only; later reads reuse it, so queries and additions
                // through it share this context's change tracking.
                if ((this._Messages == null))
                {
                    // The name must match an entity set in the model's container, or creation
                    // throws.
                    this._Messages = base.CreateObjectSet<Message>("Messages");
                }
                return this._Messages;
            }
        }
        /// <summary>
        /// Holds the Votes set once created, on the same first-read pattern as the Messages field.
        /// </summary>
        private global::System.Data.Objects.ObjectSet<Vote> _Votes;
        /// <summary>
        /// There are no comments for Votes in the schema.
        /// </summary>
        public global::System.Data.Objects.ObjectSet<Vote> Votes
        {
            get
            {
                if ((this._Votes == null))
                {
                    // Same first-use creation as Messages, against the "Votes" entity set.
                    this._Votes = base.CreateObjectSet<Vote>("Votes");
                }
                return this._Votes;
            }
        }
        /// <summary>
        /// Deprecated Method for adding a new object to the Messages EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToMessages(Message message)
        {
            // Marks the message as Added in this context; nothing reaches the database until the
            // context saves its changes.
            base.AddObject("Messages", message);
        }
        /// <summary>
        /// Deprecated Method for adding a new object to the Votes EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToVotes(Vote vote)
        {
            // Marks the vote as Added; its key pair of MessageId and VoterIP is what the database
            // will store it under.
            base.AddObject("Votes", vote);
        }
    }

    #endregion

    #region Entities
    
    /// <summary>
    /// There are no comments for MessageBoardModel.Message in the schema.
    /// </summary>
    /// <KeyProperties>
    /// Id
    /// </KeyProperties>
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    [global::System.Serializable()]
    [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="MessageBoardModel", Name="Message")]
    public class Message : global::System.Data.Objects.DataClasses.EntityObject
    {
        /// <summary>
        /// Create a new Message object.
        /// </summary>
        /// <param name="id">Initial value of the Id property.</param>
        /// <param name="author">Initial value of the Author property.</param>
        /// <param name="text">Initial value of the Text property.</param>
        /// <param name="postTime">Initial value of the PostTime property.</param>
        /// <param name="votesCount">Initial value of the VotesCount property.</param>
        public static Message CreateMessage(int id, string author, string text, global::System.DateTime postTime, int votesCount)
        {
            // Fills every non-nullable property in one call, so a null author or text fails here
            // rather than when the entity is saved.
            Message message = new Message();
            message.Id = id;
            message.Author = author;
            message.Text = text;
            message.PostTime = postTime;
            // Taken as given; nothing in this class derives it from the Votes collection.
            message.VotesCount = votesCount;
            return message;
        }
        /// <summary>
        /// Unique Identifier
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int Id
        {
            get
            {
                return this._Id;
            }
            set
            {
                // Only a real change is reported, so assigning the same key to a tracked entity
                // does not trip the context's rule against editing key properties.
                if ((this._Id != value))
                {
                    // The changing report must come before the field update and the changed report
                    // after it, so the context can record the old value and mark the column
                    // modified.
                    this.ReportPropertyChanging("Id");
                    this._Id = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged("Id");
                }
            }
        }
        private int _Id;
        
        /// <summary>
        /// Name of user who posted the message
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Author
        {
            get
            {
                return this._Author;
            }
            set
            {
                // Unlike the key setters there is no equality check, so reassigning the same name
                // still reports a change.
                this.ReportPropertyChanging("Author");
                // Passing false means null is refused: Author = null throws a ConstraintException
                // and the field keeps its old value.
                this._Author = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("Author");
            }
        }
        private string _Author;
        
        /// <summary>
        /// Text of the post
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Text
        {
            get
            {
                return this._Text;
            }
            set
            {
                this.ReportPropertyChanging("Text");
                // Same null rule as Author: null throws, while any non-null string, however long,
                // is accepted here.
                this._Text = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("Text");
            }
        }
        private string _Text;
        
        /// <summary>
        /// The time the message was posted.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.DateTime PostTime
        {
            get
            {
                return this._PostTime;
            }
            set
            {
                this.ReportPropertyChanging("PostTime");
                // The DateTime is stored as given; no range or time zone check is made here.
                this._PostTime = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PostTime");
            }
        }
        private global::System.DateTime _PostTime;
        
        /// <summary>
        /// Account of votes, plus and minus votes are consolidated in one number.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int VotesCount
        {
            get
            {
                return this._VotesCount;
            }
            set
            {
                this.ReportPropertyChanging("VotesCount");
                // Any int is accepted, negative included, so a message with more down votes than
                // up votes can hold a total below zero. Changing Votes does not touch this value;
                // it moves only when set directly.
                this._VotesCount = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("VotesCount");
            }
        }
        private int _VotesCount;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("MessageBoardModel", "FK_Votes_Messages", "Votes")]
        [global::System.Xml.Serialization.SoapIgnoreAttribute()]
        public global::System.Data.Objects.DataClasses.EntityCollection<Vote> Votes
        {
            get
            {
                // Returns the collection the context keeps for this relationship; with lazy
                // loading on, it loads this message's votes from the database on first use while
                // the message is attached.
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)(this)).RelationshipManager.GetRelatedCollection<Vote>("MessageBoardModel.FK_Votes_Messages", "Votes");
            }
            set
            {
                // A null assignment is ignored, leaving the current collection in place; a
                // non-null one is attached as this message's vote collection, which
                // deserialization relies on.
                if ((value != null))
                {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)(this)).RelationshipManager.InitializeRelatedCollection<Vote>("MessageBoardModel.FK_Votes_Messages", "Votes", value);
                }
            }
        }
    }

    /// <summary>
    /// There are no comments for MessageBoardModel.Vote in the schema.
    /// </summary>
    /// <KeyProperties>
    /// MessageId
    /// VoterIP
    /// </KeyProperties>
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    [global::System.Serializable()]
    [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="MessageBoardModel", Name="Vote")]
    public class Vote : global::System.Data.Objects.DataClasses.EntityObject
    {
        /// <summary>
        /// Create a new Vote object.
        /// </summary>
        /// <param name="messageId">Initial value of the MessageId property.</param>
        /// <param name="voterIP">Initial value of the VoterIP property.</param>
        /// <param name="voteTime">Initial value of the VoteTime property.</param>
        /// <param name="positive">Initial value of the Positive property.</param>
        public static Vote CreateVote(int messageId, string voterIP, global::System.DateTime voteTime, bool positive)
        {
            // Sets both key parts and the two required values, so the vote is complete before it
            // is added to the context.
            Vote vote = new Vote();
            vote.MessageId = messageId;
            vote.VoterIP = voterIP;
            vote.VoteTime = voteTime;
            vote.Positive = positive;
            return vote;
        }
        /// <summary>
        /// There are no comments for MessageId in the schema.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int MessageId
        {
            get
            {
                return this._MessageId;
            }
            set
            {
                // Like Message.Id, the check keeps a same-value assignment from being reported as
                // a change to a key property of a tracked vote.
                if ((this._MessageId != value))
                {
                    // MessageId and VoterIP together form the key, so each voter address can hold
                    // only one Vote per message; a second vote with the same pair would be the
                    // same key.
                    this.ReportPropertyChanging("MessageId");
                    this._MessageId = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged("MessageId");
                }
            }
        }
        private int _MessageId;
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string VoterIP
        {
            get
            {
                return this._VoterIP;
            }
            set
            {
                if ((this._VoterIP != value))
                {
                    this.ReportPropertyChanging("VoterIP");
                    // A null address throws a ConstraintException, as for Author, since a key part
                    // must have a value.
                    this._VoterIP = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
                    this.ReportPropertyChanged("VoterIP");
                }
            }
        }
        private string _VoterIP;
        
        /// <summary>
        /// There are no comments for VoteTime in the schema.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.DateTime VoteTime
        {
            get
            {
                return this._VoteTime;
            }
            set
            {
                this.ReportPropertyChanging("VoteTime");
                // Stored as given, like PostTime; nothing here orders it against the message's
                // post time.
                this._VoteTime = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("VoteTime");
            }
        }
        private global::System.DateTime _VoteTime;
        
        /// <summary>
        /// There are no comments for Positive in the schema.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool Positive
        {
            get
            {
                return this._Positive;
            }
            set
            {
                // A single bool means every vote has a direction and there is no neutral vote;
                // flipping it on a saved vote changes its direction without changing
                // Message.VotesCount.
                this.ReportPropertyChanging("Positive");
                this._Positive = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("Positive");
            }
        }
        private bool _Positive;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("MessageBoardModel", "FK_Votes_Messages", "Messages")]
        [global::System.Xml.Serialization.SoapIgnoreAttribute()]
        public Message Message
        {
            get
            {
                // Reads the target of the reference; with lazy loading on it loads the message on
                // first access, and without a loaded target or a context it returns null.
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)(this)).RelationshipManager.GetRelatedReference<Message>("MessageBoardModel.FK_Votes_Messages", "Messages").Value;
            }
            // Assigning a message links this vote to it in the context; assigning null removes the
            // link.
            set
            {
                ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)(this)).RelationshipManager.GetRelatedReference<Message>("MessageBoardModel.FK_Votes_Messages", "Messages").Value = value;
            }
        }
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        public global::System.Data.Objects.DataClasses.EntityReference<Message> MessageReference
        {
            get
            {
                // Gives the reference object itself, for callers that need to load it explicitly
                // or check whether it is already loaded rather than read the message.
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)(this)).RelationshipManager.GetRelatedReference<Message>("MessageBoardModel.FK_Votes_Messages", "Messages");
            }
            set
            {
                // As with Message.Votes, null is ignored and a non-null reference is attached in
                // place of the current one, which deserialization uses.
                if ((value != null))
                {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)(this)).RelationshipManager.InitializeRelatedReference<Message>("MessageBoardModel.FK_Votes_Messages", "Messages", value);
                }
            }
        }
    }

    #endregion
}
