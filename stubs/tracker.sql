-- Stand-in for the issue tracker's own database: only the tables and columns that
-- clsUtil_MSSQL reads from it.

CREATE TABLE users (
    id int PRIMARY KEY, firstname nvarchar(30), start_on datetime, status_check int
);

CREATE TABLE time_entries (
    user_id int, hours float, spent_on datetime
);

CREATE TABLE issues (
    id int PRIMARY KEY, due_date datetime, assigned_to_id int, status_id int
);
