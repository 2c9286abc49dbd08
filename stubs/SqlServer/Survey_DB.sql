-- Stand-in for Microsoft SQL Server: schema and seed of database Survey_DB, run by stubs/SqlServer into SQLite.
-- Seed rows tests can rely on: survey 1, page 1 "Quality of Work" (50% complete) questions 1-3, page 2 "Delivery and Service"
-- (100% complete, on_last_page = 1) questions 1-3. tblAnswers and tblComments start empty ([date] is stored ISO, yyyy-MM-dd).
CREATE TABLE tblQuestions (question_id INTEGER PRIMARY KEY, survey INTEGER, page INTEGER, question_no INTEGER, question_text NVARCHAR(500),
 page_title NVARCHAR(100), percent_complete INTEGER, on_last_page BIT);
INSERT INTO tblQuestions (survey, page, question_no, question_text, page_title, percent_complete, on_last_page) VALUES
 (1, 1, 1, 'How do you rate the quality of our machined parts?', 'Quality of Work', 50, 0),
 (1, 1, 2, 'How do you rate the accuracy of our inspection reports?', 'Quality of Work', 50, 0),
 (1, 1, 3, 'How do you rate our handling of concessions?', 'Quality of Work', 50, 0),
 (1, 2, 1, 'How do you rate our delivery on time?', 'Delivery and Service', 100, 1),
 (1, 2, 2, 'How do you rate our communication?', 'Delivery and Service', 100, 1),
 (1, 2, 3, 'How do you rate our service overall?', 'Delivery and Service', 100, 1);

CREATE TABLE tblAnswers (answer_id INTEGER PRIMARY KEY, survey INTEGER, page INTEGER, company_id NVARCHAR(50), question_no INTEGER,
 answer INTEGER, [date] DATETIME, company_name NVARCHAR(200), page_title NVARCHAR(100));

CREATE TABLE tblComments (comment_id INTEGER PRIMARY KEY, company_id NVARCHAR(50), comment NVARCHAR(4000), survey INTEGER);
