-- Salaries and IMSS movements (company database EmpresaDemo). Made-up data.

-- Salary history of employee 003: two integrated salaries before the current one (2024-01-01, 262.00).
INSERT INTO nom10019 VALUES (3, '2022-01-01 00:00:00', 'I', 240.00, 4, 2);
INSERT INTO nom10019 VALUES (3, '2023-01-01 00:00:00', 'I', 251.00, 4, 2);

-- IMSS movements. tipomovimiento: B termination, R re-entry, M salary change.
CREATE TABLE nom10050 (idempleado INTEGER, tipomovimiento VARCHAR(1), fecha DATETIME, salario DECIMAL(18,2), PRIMARY KEY (idempleado, tipomovimiento, fecha));
INSERT INTO nom10050 VALUES (1, 'M', '2025-01-01 00:00:00', 315.50);
INSERT INTO nom10050 VALUES (2, 'B', '2021-03-31 00:00:00', 400.00);
INSERT INTO nom10050 VALUES (2, 'R', '2021-09-01 00:00:00', 410.00);
INSERT INTO nom10050 VALUES (2, 'M', '2024-01-01 00:00:00', 420.00);
INSERT INTO nom10050 VALUES (2, 'B', '2024-05-31 00:00:00', 420.00);
INSERT INTO nom10050 VALUES (2, 'R', '2025-02-01 00:00:00', 470.25);
INSERT INTO nom10050 VALUES (3, 'M', '2023-01-01 00:00:00', 251.00);
INSERT INTO nom10050 VALUES (3, 'M', '2024-01-01 00:00:00', 262.00);
INSERT INTO nom10050 VALUES (3, 'B', '2025-12-31 00:00:00', 262.00);

-- Minimum wages by zone.
CREATE TABLE nom10051 (zona VARCHAR(1), salariominimo DECIMAL(18,2), PRIMARY KEY (zona));
INSERT INTO nom10051 VALUES ('A', 315.04);
INSERT INTO nom10051 VALUES ('B', 248.93);
