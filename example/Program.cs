/*
 * Seeds a message board database and prints it back. Main installs the schema resource handler and
 * removes any board.db in the executable's folder. A first context creates the tables from
 * Schema.sql and saves two messages, then three votes on them. A second context reads the messages
 * by Id, each with its votes, and then the newest vote with its message.
 */
namespace MessageBoard.Example
{
    using System;
    using System.IO;
    using System.Linq;
    using MessageBoard.DAL;
    using MessageBoard.Stubs;

    public static class Program
    {
        public static void Main()
        {
            // Must run before the first context is created, because loading the model needs the
            // schema resources this handler supplies.
            MonoSchemaResources.Install();
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            // File.Delete does nothing when the file is absent, so this also works when no earlier
            // database exists.
            File.Delete(Path.Combine(dir, "board.db"));

            using (MessageBoardEntities board = new MessageBoardEntities())
            {
                board.ExecuteStoreCommand(File.ReadAllText(Path.Combine(dir, "Schema.sql")));
                DateTime now = DateTime.Now;
                board.AddToMessages(Message.CreateMessage(1, "ann", "Hello, board!", now, 2));
                board.AddToMessages(Message.CreateMessage(2, "bob", "Votes welcome.", now.AddMinutes(1), -1));
                // The messages are saved in their own call before any vote that names their Id is
                // added.
                board.SaveChanges();
                board.AddToVotes(Vote.CreateVote(1, "10.0.0.1", now.AddMinutes(2), true));
                board.AddToVotes(Vote.CreateVote(1, "10.0.0.2", now.AddMinutes(3), true));
                board.AddToVotes(Vote.CreateVote(2, "10.0.0.1", now.AddMinutes(4), false));
                board.SaveChanges();
            }

            // A fresh context tracks nothing, so everything printed is read from the database;
            // message.Votes and last.Message are loaded on first access.
            using (MessageBoardEntities board = new MessageBoardEntities())
            {
                foreach (Message message in board.Messages.OrderBy(m => m.Id))
                {
                    Console.WriteLine("#{0} {1} at {2:yyyy-MM-dd HH:mm:ss}: \"{3}\" ({4} votes)", message.Id, message.Author, message.PostTime, message.Text, message.VotesCount);
                    foreach (Vote vote in message.Votes.OrderBy(v => v.VoterIP))
                    {
                        Console.WriteLine("    {0} from {1} at {2:yyyy-MM-dd HH:mm:ss}", vote.Positive ? "up" : "down", vote.VoterIP, vote.VoteTime);
                    }
                }
                // First throws on an empty set; here three votes were saved just above.
                Vote last = board.Votes.OrderByDescending(v => v.VoteTime).First();
                Console.WriteLine("Latest vote, from {0}, is on message #{1} by {2}", last.VoterIP, last.Message.Id, last.Message.Author);
            }
        }
    }
}
