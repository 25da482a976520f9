/*
 * Exercises the data layer end to end with xUnit. Each test's constructor makes an empty temporary
 * folder, points DataDirectory at it and builds the tables from Schema.sql; Dispose deletes the
 * folder. Post and PostWithVotes save fixture data in their own short-lived contexts, so each test
 * then reads through a fresh context that tracks nothing. The tests cover construction, reading,
 * querying, navigation links, edits, null checks, serialization and the database's key
 * constraints.
 */
namespace MessageBoard.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.EntityClient;
    using System.IO;
    using System.Linq;
    using System.Runtime.Serialization;
    using MessageBoard.DAL;
    using MessageBoard.Stubs;
    using Xunit;

    // Each test gets a new SQLite file in its own temporary folder; the configured connection
    // string finds it through |DataDirectory|.
    public class BoardTests : IDisposable
    {
        /// <summary>
        /// The 250 milliseconds let PostedMessagesReadBackWithEveryValue check that sub-second
        /// precision survives storage.
        /// </summary>
        static readonly DateTime Time = new DateTime(2026, 12, 24, 10, 30, 15, 250);
        /// <summary>
        /// xUnit creates a new instance for every test, so every test draws its own random folder
        /// name.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        static BoardTests()
        {
            // A static constructor runs once, before the first instance, so the handler is added a
            // single time rather than once per test.
            MonoSchemaResources.Install();
        }

        public BoardTests()
        {
            Directory.CreateDirectory(dir);
            // DataDirectory is an AppDomain-wide setting, so each new test instance redirects
            // every later context to its own folder; the trailing separator is appended to the
            // folder path.
            AppDomain.CurrentDomain.SetData("DataDirectory", dir + Path.DirectorySeparatorChar);
            using (MessageBoardEntities board = new MessageBoardEntities())
            {
                // Runs against the new, empty database file, so every test starts with empty
                // tables.
                board.ExecuteStoreCommand(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Schema.sql")));
            }
        }

        public void Dispose()
        {
            // Recursive, so board.db and anything else in the folder go with it.
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Builds, by hand, a connection string to this test's database so the string and
        /// EntityConnection constructors can be checked against the configured default; Foreign
        /// Keys=True turns on SQLite's foreign key enforcement for this connection.
        /// </summary>
        string EntityConnectionString()
        {
            EntityConnectionStringBuilder builder = new EntityConnectionStringBuilder();
            builder.Metadata = "res://MessageBoard.DAL/MessageBoardModel.csdl|res://MessageBoard.DAL/MessageBoardModel.ssdl|res://MessageBoard.DAL/MessageBoardModel.msl";
            builder.Provider = "System.Data.SQLite.Linq";
            builder.ProviderConnectionString = "Data Source=" + Path.Combine(dir, "board.db") + ";Foreign Keys=True";
            return builder.ToString();
        }

        /// <summary>
        /// All messages go in one SaveChanges, and the context is disposed so later reads cannot
        /// reuse its tracked objects.
        /// </summary>
        void Post(params Message[] messages)
        {
            using (MessageBoardEntities board = new MessageBoardEntities())
            {
                foreach (Message message in messages)
                {
                    board.AddToMessages(message);
                }
                board.SaveChanges();
            }
        }

        void PostWithVotes()
        {
            // VotesCount is stored as given, not derived from votes: message 1 gets 2 and message
            // 2 gets -1, and the second message is posted an hour later.
            Post(Message.CreateMessage(1, "ann", "first", Time, 2), Message.CreateMessage(2, "bob", "second", Time.AddHours(1), -1));
            using (MessageBoardEntities board = new MessageBoardEntities())
            {
                // Two positive votes on message 1 and one negative vote on message 2, saved after
                // the messages exist.
                board.AddToVotes(Vote.CreateVote(1, "10.0.0.1", Time.AddMinutes(1), true));
                board.AddToVotes(Vote.CreateVote(1, "10.0.0.2", Time.AddMinutes(2), true));
                board.AddToVotes(Vote.CreateVote(2, "10.0.0.1", Time.AddMinutes(3), false));
                board.SaveChanges();
            }
        }

        /// <summary>
        /// All votes share one context, and the refusal is expected only at SaveChanges, as an
        /// UpdateException, not when they are added.
        /// </summary>
        static void AssertRefusedOnSave(params Vote[] votes)
        {
            using (MessageBoardEntities board = new MessageBoardEntities())
            {
                foreach (Vote vote in votes)
                {
                    board.AddToVotes(vote);
                }
                Assert.Throws<UpdateException>(() => board.SaveChanges());
            }
        }

        [Fact]
        public void EveryConstructorOpensTheSameBoardWithLazyLoading()
        {
            Post(Message.CreateMessage(1, "ann", "hello", Time, 0));
            MessageBoardEntities[] boards =
            {
                new MessageBoardEntities(),
                new MessageBoardEntities("name=MessageBoardEntities"),
                new MessageBoardEntities(EntityConnectionString()),
                new MessageBoardEntities(new EntityConnection(EntityConnectionString())),
            };
            foreach (MessageBoardEntities board in boards)
            {
                // Each board is disposed after its checks; the assertions show all four forms open
                // the same database.
                using (board)
                {
                    Assert.True(board.ContextOptions.LazyLoadingEnabled);
                    Assert.Equal("hello", board.Messages.Single().Text);
                }
            }
        }

        [Fact]
        public void PostedMessagesReadBackWithEveryValue()
        {
            Post(Message.CreateMessage(7, "ann", "hello", Time, 3));
            using (MessageBoardEntities board = new MessageBoardEntities())
            {
                Message message = board.Messages.Single();
                // Comparing both arrays checks all five values in one assertion, including the
                // milliseconds of Time.
                Assert.Equal(new object[] { 7, "ann", "hello", Time, 3 }, new object[] { message.Id, message.Author, message.Text, message.PostTime, message.VotesCount });
            }
        }

        [Fact]
        public void CastVotesAreStoredUnderMessageAndVoter()
        {
            PostWithVotes();
            using (MessageBoardEntities board = new MessageBoardEntities())
            {
                // Votes have a composite key of MessageId and VoterIP, and the set is named with
                // its container; this picks the single negative vote from PostWithVotes.
                EntityKey key = new EntityKey("MessageBoardEntities.Votes", new[] { new KeyValuePair<string, object>("MessageId", 2), new KeyValuePair<string, object>("VoterIP", "10.0.0.1") });
                Vote vote = (Vote)board.GetObjectByKey(key);
                Assert.Equal(Time.AddMinutes(3), vote.VoteTime);
                Assert.False(vote.Positive);
            }
        }

        [Fact]
        public void QueriesFilterOrderAndCount()
        {
            PostWithVotes();
            using (MessageBoardEntities board = new MessageBoardEntities())
            {
                // Message 2 was posted an hour later, so it comes first in descending order.
                Assert.Equal(new[] { "bob", "ann" }, board.Messages.OrderByDescending(m => m.PostTime).Select(m => m.Author).ToArray());
                Assert.Equal(2, board.Votes.Count(v => v.Positive));
                Assert.Equal(new[] { 2 }, board.Votes.Where(v => !v.Positive).Select(v => v.MessageId).ToArray());
            }
        }

        [Fact]
        public void LinksLoadLazilyAndStoreTheMessageId()
        {
            PostWithVotes();
            using (MessageBoardEntities board = new MessageBoardEntities())
            {
                Message first = board.Messages.Single(m => m.Id == 1);
                Assert.Equal(new[] { "10.0.0.1", "10.0.0.2" }, first.Votes.Select(v => v.VoterIP).OrderBy(ip => ip).ToArray());
                Vote vote = board.Votes.Single(v => v.MessageId == 2);
                // Querying a vote does not bring its Message along; the reference stays unloaded
                // until Load is called.
                Assert.False(vote.MessageReference.IsLoaded);
                vote.MessageReference.Load();
                Assert.True(vote.MessageReference.IsLoaded);
                Assert.Equal("bob", vote.Message.Author);

                // MessageId 0 is only a starting value; attaching the vote through a tracked
                // message sets the real Id at save, as the checks below show with 2 and 1.
                Vote byReference = Vote.CreateVote(0, "10.0.0.3", Time, true);
                byReference.Message = vote.Message;
                Vote byCollection = Vote.CreateVote(0, "10.0.0.4", Time, true);
                // Adding to the tracked collection attaches the vote to the context, so
                // SaveChanges inserts both new votes without AddToVotes.
                first.Votes.Add(byCollection);
                board.SaveChanges();
            }
            using (MessageBoardEntities board = new MessageBoardEntities())
            {
                Assert.Equal("bob", board.Votes.Single(v => v.VoterIP == "10.0.0.1" && v.MessageId == 2).Message.Author);
                Assert.Equal(2, board.Votes.Single(v => v.VoterIP == "10.0.0.3").MessageId);
                Assert.Equal(1, board.Votes.Single(v => v.VoterIP == "10.0.0.4").MessageId);
            }
        }

        [Fact]
        public void EditsOfTrackedEntitiesAreSaved()
        {
            PostWithVotes();
            using (MessageBoardEntities board = new MessageBoardEntities())
            {
                Message message = board.Messages.Single(m => m.Id == 2);
                message.Text = "edited";
                message.VotesCount = 5;
                // Flips the only vote on message 2 from negative to positive; the context records
                // the change.
                board.Votes.Single(v => v.MessageId == 2).Positive = true;
                board.SaveChanges();
            }
            using (MessageBoardEntities board = new MessageBoardEntities())
            {
                Message message = board.Messages.Single(m => m.Id == 2);
                Assert.Equal("edited", message.Text);
                Assert.Equal(5, message.VotesCount);
                Assert.True(message.Votes.Single().Positive);
            }
        }

        [Fact]
        public void NullRequiredValuesAreRefusedAndTheOldValueStays()
        {
            // No context or database is involved, so the null checks happen in the property
            // setters and in CreateMessage itself.
            Message message = Message.CreateMessage(1, "ann", "hello", Time, 0);
            Vote vote = Vote.CreateVote(1, "10.0.0.1", Time, true);
            Assert.Throws<ConstraintException>(() => message.Author = null);
            Assert.Throws<ConstraintException>(() => message.Text = null);
            Assert.Throws<ConstraintException>(() => vote.VoterIP = null);
            Assert.Throws<ConstraintException>(() => Message.CreateMessage(2, null, "x", Time, 0));
            // A refused assignment leaves the earlier value in place.
            Assert.Equal("ann", message.Author);
            Assert.Equal("hello", message.Text);
            Assert.Equal("10.0.0.1", vote.VoterIP);
        }

        [Fact]
        public void MessageWithLoadedVotesRoundTripsThroughDataContractSerializer()
        {
            PostWithVotes();
            Message message;
            using (MessageBoardEntities board = new MessageBoardEntities())
            {
                // Include loads the votes before the context is disposed, after which lazy loading
                // could no longer fetch them.
                message = board.Messages.Include("Votes").Single(m => m.Id == 1);
            }
            DataContractSerializer serializer = new DataContractSerializer(typeof(Message));
            MemoryStream stream = new MemoryStream();
            serializer.WriteObject(stream, message);
            // Rewinds the stream so ReadObject starts at the written data.
            stream.Position = 0;
            Message copy = (Message)serializer.ReadObject(stream);
            Assert.Equal("first", copy.Text);
            Assert.Equal(new[] { "10.0.0.1", "10.0.0.2" }, copy.Votes.Select(v => v.VoterIP).OrderBy(ip => ip).ToArray());
            // Each vote's Message must be the same deserialized object as copy, so the back-links
            // survive as shared references rather than separate copies.
            Assert.All(copy.Votes, v => Assert.Same(copy, v.Message));
        }

        [Fact]
        public void SecondVoteFromTheSameVoterIsRefused()
        {
            PostWithVotes();
            // The first call saves two new votes with the same key in one batch; the second
            // repeats a key that PostWithVotes already stored.
            AssertRefusedOnSave(Vote.CreateVote(1, "10.0.0.9", Time, true), Vote.CreateVote(1, "10.0.0.9", Time, false));
            AssertRefusedOnSave(Vote.CreateVote(1, "10.0.0.1", Time, false));
        }

        [Fact]
        public void VoteForAMissingMessageIsRefusedByTheForeignKey()
        {
            PostWithVotes();
            // No message 99 exists, so the insert fails only because the database enforces the
            // foreign key.
            AssertRefusedOnSave(Vote.CreateVote(99, "10.0.0.1", Time, true));
        }

        [Fact]
        public void SameKeyValueIsAcceptedWhileAChangedKeyIsRefused()
        {
            PostWithVotes();
            using (MessageBoardEntities board = new MessageBoardEntities())
            {
                Message message = board.Messages.Single(m => m.Id == 1);
                Vote vote = board.Votes.First(v => v.MessageId == 1);
                // Assigning a key its current value is allowed on a tracked entity, while changing
                // it throws and leaves the old value, as the last check confirms.
                message.Id = 1;
                vote.VoterIP = vote.VoterIP;
                Assert.Throws<InvalidOperationException>(() => message.Id = 3);
                Assert.Throws<InvalidOperationException>(() => vote.VoterIP = "10.0.0.8");
                Assert.Equal(1, message.Id);
            }
        }
    }
}
