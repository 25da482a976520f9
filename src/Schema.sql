CREATE TABLE IF NOT EXISTS Messages (
    Id int NOT NULL PRIMARY KEY,
    Author nvarchar NOT NULL,
    Text nvarchar NOT NULL,
    PostTime datetime NOT NULL,
    VotesCount int NOT NULL
);
CREATE TABLE IF NOT EXISTS Votes (
    MessageId int NOT NULL REFERENCES Messages (Id),
    VoterIP nvarchar NOT NULL,
    VoteTime datetime NOT NULL,
    Positive bit NOT NULL,
    PRIMARY KEY (MessageId, VoterIP)
);
