CREATE TABLE Customers (Id integer, Name nvarchar(50), City nvarchar(50), Balance decimal(10, 2), Joined timestamp);
INSERT INTO Customers VALUES
(1, 'Ann O''Brien', 'Dublin', 1250.75, '2021-03-14 09:30:00'),
(2, 'Jörg Müller', 'München', 310.5, '2020-11-02 16:45:10'),
(3, 'Chen Wei', NULL, 99.99, '2022-01-20 08:00:00'),
(4, 'Maria Garcia', 'Madrid', 0, '2019-07-07 12:00:00'),
(5, 'Olav Nordmann', 'Oslo', 4200.1, '2023-05-17 10:15:00'),
(6, 'Aiko Tanaka', 'Osaka', 15.25, '2021-09-30 18:20:00'),
(7, 'Pierre Dubois', 'Lyon', 780, '2018-02-28 07:05:00'),
(8, 'Sara Ali', 'Cairo', 66.6, '2022-12-24 23:59:59'),
(9, 'John Smith', 'Leeds', 1000.01, '2020-06-01 00:00:00'),
(10, 'Eva Novak', 'Prague', 45.9, '2024-04-04 14:44:00'),
(11, 'Liam Kelly', 'Cork', 512.3, '2023-08-08 08:08:00'),
(12, 'Noor Haddad', 'Amman', 77.7, '2024-10-10 10:10:00');
