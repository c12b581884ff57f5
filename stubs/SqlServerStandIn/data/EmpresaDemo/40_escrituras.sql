-- Vacation cards written and read by TSdkHojaElectronica (company database EmpresaDemo). Made-up data.
CREATE TABLE nom10040 (idtcontrolvacaciones INTEGER PRIMARY KEY, idempleado INTEGER, ejercicio INTEGER, diasvacaciones INTEGER, diasprimavacacional DECIMAL(18,2),
  fechainicio DATETIME, fechafin DATETIME, diasdescanso VARCHAR(20), timestamp VARCHAR(30), fechapago DATETIME);
INSERT INTO nom10040 VALUES (1, 2, 2026, 3, 0.75, '2026-01-19 00:00:00', '2026-01-21 00:00:00', '0', '2026-01-05 09:30:00', '2026-01-14 00:00:00');
