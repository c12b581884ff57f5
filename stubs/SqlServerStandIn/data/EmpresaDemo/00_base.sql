-- Company database of the SQL Server stand-in (database EmpresaDemo). Made-up data.
-- Dates are stored as 'yyyy-MM-dd HH:mm:ss' text.

-- Period types: the current period of a type is periodotrabajo of ejercicio.
CREATE TABLE nom10023 (idtipoperiodo INTEGER PRIMARY KEY, nombretipoperiodo VARCHAR(50), ejercicio INTEGER, periodotrabajo INTEGER);
INSERT INTO nom10023 VALUES (1, 'Semanal', 2026, 2);
INSERT INTO nom10023 VALUES (2, 'Quincenal', 2026, 1);

-- Periods.
CREATE TABLE nom10002 (idperiodo INTEGER PRIMARY KEY, idtipoperiodo INTEGER, numeroperiodo INTEGER, ejercicio INTEGER, mes INTEGER, fechainicio DATETIME, fechafin DATETIME);
INSERT INTO nom10002 VALUES (1, 1, 1, 2026, 1, '2026-01-01 00:00:00', '2026-01-07 00:00:00');
INSERT INTO nom10002 VALUES (2, 1, 2, 2026, 1, '2026-01-08 00:00:00', '2026-01-14 00:00:00');
INSERT INTO nom10002 VALUES (3, 1, 3, 2026, 1, '2026-01-15 00:00:00', '2026-01-21 00:00:00');
INSERT INTO nom10002 VALUES (4, 2, 1, 2026, 1, '2026-01-01 00:00:00', '2026-01-15 00:00:00');
INSERT INTO nom10002 VALUES (5, 2, 2, 2026, 1, '2026-01-16 00:00:00', '2026-01-31 00:00:00');

-- Departments.
CREATE TABLE nom10003 (iddepartamento INTEGER PRIMARY KEY, descripcion VARCHAR(100));
INSERT INTO nom10003 VALUES (1, 'Administracion');
INSERT INTO nom10003 VALUES (2, 'Produccion');

-- Employer registrations.
CREATE TABLE nom10035 (cidregistropatronal INTEGER PRIMARY KEY, cregistroimss VARCHAR(20));
INSERT INTO nom10035 VALUES (1, 'Y1234567100');
INSERT INTO nom10035 VALUES (2, 'Y7654321100');

-- Employees. basecotizacionimss: F fixed, V variable, M mixed.
CREATE TABLE nom10001 (idempleado INTEGER PRIMARY KEY, codigoempleado VARCHAR(20), nombre VARCHAR(60), apellidopaterno VARCHAR(60), apellidomaterno VARCHAR(60), nombrelargo VARCHAR(200),
  idtipoperiodo INTEGER, iddepartamento INTEGER, cidregistropatronal INTEGER, estadoempleado VARCHAR(1), fechaalta DATETIME, fechabaja DATETIME, fechareingreso DATETIME,
  basecotizacionimss VARCHAR(1), sueldodiario DECIMAL(18,2), sueldovariable DECIMAL(18,2), sueldointegrado DECIMAL(18,2), csueldomixto DECIMAL(18,2),
  fechasueldovariable DATETIME, fechasueldointegrado DATETIME, cfechasueldomixto DATETIME, calculado BIT, rfc VARCHAR(13), codigopostal VARCHAR(5));
INSERT INTO nom10001 VALUES (1, '001', 'Juan', 'Perez', 'Lopez', 'Perez Lopez Juan', 1, 1, 1, 'A', '2020-03-01 00:00:00', NULL, NULL,
  'F', 300.00, 0.00, 315.50, 0.00, '2020-03-01 00:00:00', '2025-01-01 00:00:00', '2020-03-01 00:00:00', 1, 'PELJ800101AB1', '44100');
INSERT INTO nom10001 VALUES (2, '002', 'Maria', 'Gomez', 'Ruiz', 'Gomez Ruiz Maria', 1, 2, 1, 'R', '2019-06-15 00:00:00', '2024-05-31 00:00:00', '2025-02-01 00:00:00',
  'M', 450.00, 50.00, 470.25, 520.25, '2025-02-01 00:00:00', '2025-02-01 00:00:00', '2025-02-01 00:00:00', 1, 'GORM850202CD2', '64000');
INSERT INTO nom10001 VALUES (3, '003', 'Pedro', 'Sanchez', 'Diaz', 'Sanchez Diaz Pedro', 2, 2, 2, 'B', '2018-01-10 00:00:00', '2025-12-31 00:00:00', NULL,
  'F', 250.00, 0.00, 262.00, 0.00, '2018-01-10 00:00:00', '2024-01-01 00:00:00', '2018-01-10 00:00:00', 0, 'SADP900303EF3', '20000');

-- Employees by period.
CREATE TABLE nom10034 (idempleado INTEGER, cidperiodo INTEGER, estadoempleado VARCHAR(1), iddepartamento INTEGER, sueldodiario DECIMAL(18,2), sueldovariable DECIMAL(18,2), sueldointegrado DECIMAL(18,2), csueldomixto DECIMAL(18,2),
  fechasueldovariable DATETIME, fechasueldointegrado DATETIME, cfechasueldomixto DATETIME, calculado BIT, PRIMARY KEY (idempleado, cidperiodo));
INSERT INTO nom10034 VALUES (1, 1, 'A', 1, 300.00, 0.00, 315.50, 0.00, '2020-03-01 00:00:00', '2025-01-01 00:00:00', '2020-03-01 00:00:00', 1);
INSERT INTO nom10034 VALUES (1, 2, 'A', 1, 300.00, 0.00, 315.50, 0.00, '2020-03-01 00:00:00', '2025-01-01 00:00:00', '2020-03-01 00:00:00', 1);
INSERT INTO nom10034 VALUES (2, 1, 'R', 2, 450.00, 50.00, 470.25, 520.25, '2025-02-01 00:00:00', '2025-02-01 00:00:00', '2025-02-01 00:00:00', 1);
INSERT INTO nom10034 VALUES (2, 2, 'R', 2, 450.00, 50.00, 470.25, 520.25, '2025-02-01 00:00:00', '2025-02-01 00:00:00', '2025-02-01 00:00:00', 1);
INSERT INTO nom10034 VALUES (3, 4, 'B', 2, 250.00, 0.00, 262.00, 0.00, '2018-01-10 00:00:00', '2024-01-01 00:00:00', '2018-01-10 00:00:00', 1);

-- Concepts: perceptions (P), deductions (D), obligations (O).
CREATE TABLE nom10004 (idconcepto INTEGER PRIMARY KEY, numeroconcepto INTEGER, tipoconcepto VARCHAR(1), descripcion VARCHAR(100));
INSERT INTO nom10004 VALUES (1, 1, 'P', 'Sueldo');
INSERT INTO nom10004 VALUES (2, 5, 'P', 'Horas extra');
INSERT INTO nom10004 VALUES (3, 52, 'D', 'I.M.S.S.');

-- Incidence types. tipoimss: I sick leave, F absence.
CREATE TABLE nom10022 (idtipoincidencia INTEGER PRIMARY KEY, mnemonico VARCHAR(10), tipoincidencia VARCHAR(1), tipoimss VARCHAR(1));
INSERT INTO nom10022 VALUES (1, 'INC', 'D', 'I');
INSERT INTO nom10022 VALUES (2, 'FINJ', 'D', 'F');
INSERT INTO nom10022 VALUES (3, 'VAC', 'D', '');

-- Incidences: history (nom10009) and current (nom10010).
CREATE TABLE nom10009 (idempleado INTEGER, idperiodo INTEGER, idtipoincidencia INTEGER, fecha DATETIME, valor DECIMAL(18,2), timestamp VARCHAR(30), idtarjetavacaciones INTEGER, PRIMARY KEY (idempleado, idtipoincidencia, fecha));
INSERT INTO nom10009 VALUES (1, 1, 1, '2026-01-05 00:00:00', 1.00, NULL, NULL);
INSERT INTO nom10009 VALUES (1, 1, 2, '2026-01-06 00:00:00', 1.00, NULL, NULL);
CREATE TABLE nom10010 (idempleado INTEGER, idperiodo INTEGER, idtipoincidencia INTEGER, fecha DATETIME, valor DECIMAL(18,2), timestamp VARCHAR(30), idtarjetavacaciones INTEGER, PRIMARY KEY (idempleado, idtipoincidencia, fecha));
INSERT INTO nom10010 VALUES (2, 2, 1, '2026-01-09 00:00:00', 1.00, NULL, NULL);
INSERT INTO nom10010 VALUES (2, 2, 1, '2026-01-10 00:00:00', 1.00, NULL, NULL);

-- Salary history: the INSERT of modificaSalInt gives its six values in this order.
CREATE TABLE nom10019 (idempleado INTEGER, fecha DATETIME, tiposueldo VARCHAR(1), sueldo DECIMAL(18,2), cidperiodo INTEGER, idtipoperiodo INTEGER, PRIMARY KEY (idempleado, fecha, tiposueldo));
INSERT INTO nom10019 VALUES (1, '2024-01-01 00:00:00', 'I', 290.00, 1, 1);
INSERT INTO nom10019 VALUES (2, '2024-01-01 00:00:00', 'I', 420.00, 1, 1);
INSERT INTO nom10019 VALUES (2, '2024-01-01 00:00:00', 'M', 440.00, 1, 1);
