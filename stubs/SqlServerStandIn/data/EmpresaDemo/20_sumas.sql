-- Movements, accumulators and days of the company database (EmpresaDemo), read by the sums of
-- TSdkHojaElectronica. Closed periods are kept in the history tables, the open one in the current
-- tables. Made-up data: weekly periods 1 (closed) and 2 (open) of employees 1 and 2, the open
-- fortnightly period 4 of employee 3.

-- Movements: history (nom10007) and current (nom10008).
CREATE TABLE nom10007 (idempleado INTEGER, idperiodo INTEGER, idconcepto INTEGER, valor DECIMAL(18,2), importetotal DECIMAL(18,2), fechamodificacion DATETIME);
INSERT INTO nom10007 VALUES (1, 1, 1, 7.00, 2100.00, NULL);
INSERT INTO nom10007 VALUES (1, 1, 2, 3.00, 150.00, NULL);
INSERT INTO nom10007 VALUES (2, 1, 1, 7.00, 3150.00, NULL);
CREATE TABLE nom10008 (idempleado INTEGER, idperiodo INTEGER, idconcepto INTEGER, valor DECIMAL(18,2), importetotal DECIMAL(18,2), fechamodificacion DATETIME);
INSERT INTO nom10008 VALUES (1, 2, 1, 7.00, 2100.00, NULL);
INSERT INTO nom10008 VALUES (1, 2, 2, 2.00, 100.00, NULL);
INSERT INTO nom10008 VALUES (2, 2, 1, 7.00, 3150.00, NULL);
INSERT INTO nom10008 VALUES (3, 4, 1, 15.00, 3750.00, NULL);

-- Accumulator types, and accumulated amounts by period: history (nom10012) and current (nom10013).
CREATE TABLE nom10011 (idtipoacumulado INTEGER PRIMARY KEY, nombreacumulado VARCHAR(60));
INSERT INTO nom10011 VALUES (1, 'Percepciones');
INSERT INTO nom10011 VALUES (2, 'ISR');
CREATE TABLE nom10012 (idempleado INTEGER, idperiodo INTEGER, idtipoacumulado INTEGER, importe DECIMAL(18,2));
INSERT INTO nom10012 VALUES (1, 1, 1, 2250.00);
INSERT INTO nom10012 VALUES (1, 1, 2, 180.00);
INSERT INTO nom10012 VALUES (2, 1, 1, 3150.00);
CREATE TABLE nom10013 (idempleado INTEGER, idperiodo INTEGER, idtipoacumulado INTEGER, importe DECIMAL(18,2));
INSERT INTO nom10013 VALUES (1, 2, 1, 2200.00);
INSERT INTO nom10013 VALUES (2, 2, 1, 3150.00);
INSERT INTO nom10013 VALUES (3, 4, 1, 3750.00);

-- Days by period: history (nom10014) and current (nom10015).
CREATE TABLE nom10014 (idempleado INTEGER, idperiodo INTEGER, diastrabajados DECIMAL(18,2), diasseptimo DECIMAL(18,2), septimoproporcional DECIMAL(18,2));
INSERT INTO nom10014 VALUES (1, 1, 5.00, 1.00, 0.83);
INSERT INTO nom10014 VALUES (2, 1, 6.00, 1.00, 1.00);
CREATE TABLE nom10015 (idempleado INTEGER, idperiodo INTEGER, diastrabajados DECIMAL(18,2), diasseptimo DECIMAL(18,2), septimoproporcional DECIMAL(18,2));
INSERT INTO nom10015 VALUES (1, 2, 6.00, 1.00, 1.00);
INSERT INTO nom10015 VALUES (2, 2, 4.00, 1.00, 0.67);
INSERT INTO nom10015 VALUES (3, 4, 15.00, 2.00, 2.00);
