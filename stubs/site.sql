-- Stand-in of the site's database: the event and article tables that the API stand-in reads, and sample rows.
-- Dates are relative to the time of loading; halls: 3 «Родина», 6 Прокофьева.
DROP TABLE IF EXISTS events, event_categories, articles;
CREATE TABLE events (
  id INT PRIMARY KEY,
  name VARCHAR(255) NOT NULL,
  start DATETIME NOT NULL,
  location INT NOT NULL,
  icon VARCHAR(255) NOT NULL DEFAULT '',
  description TEXT NOT NULL,
  shortdesc VARCHAR(255) NOT NULL DEFAULT '',
  idspb VARCHAR(32) NOT NULL DEFAULT '',
  season VARCHAR(16) NOT NULL DEFAULT '2026-2027'
) DEFAULT CHARSET = utf8mb4;
CREATE TABLE event_categories (
  event_id INT NOT NULL,
  category_id INT NOT NULL,
  PRIMARY KEY (event_id, category_id)
);
CREATE TABLE articles (
  id INT PRIMARY KEY,
  category VARCHAR(32) NOT NULL,
  title VARCHAR(255) NOT NULL,
  alias VARCHAR(255) NOT NULL,
  introtext TEXT NOT NULL,
  `fulltext` TEXT NOT NULL,
  location VARCHAR(255) NOT NULL DEFAULT ''
) DEFAULT CHARSET = utf8mb4;

INSERT INTO events (id, name, start, location, icon, description, shortdesc) VALUES
(1000, 'Прошедший концерт', NOW() - INTERVAL 2 DAY, 6, 'e1000.jpg', '<div class="sp">&nbsp;</div>Уже прошёл', ''),
(1001, 'Бетховен. Девятая симфония', DATE(NOW()) + INTERVAL 1 DAY + INTERVAL 19 HOUR, 6, 'e1001.jpg',
 '<p>Академический симфонический оркестр</p><div class="sp">&nbsp;</div>Дирижёр Иван Петров<br />Хор филармонии<div class="photo"><img src="/images/events/p1001.jpg" alt="" /></div><div class="video"><iframe src="https://www.youtube.com/embed/v1001" width="560"></iframe></div>', 'Дирижёр Иван Петров'),
(1002, 'Вечер камерной музыки', DATE(NOW()) + INTERVAL 4 DAY + INTERVAL 19 HOUR, 6, 'e1002.jpg',
 '<p>Квартет</p><div class="sp">&nbsp;</div>Струнный квартет филармонии<div class="photo"><img src="/images/events/p1002a.jpg" alt="" /><img src="/images/events/p1002b.png" alt="" /></div>', 'Струнный квартет'),
(1003, 'Джаз в филармонии', DATE(NOW()) + INTERVAL 6 DAY + INTERVAL 19 HOUR, 6, '',
 '<div class="sp">&nbsp;</div>Биг-бэнд &nbsp;и солисты<div class="video"><iframe src="https://vimeo.com/v1003" width="560"></iframe></div>', 'Биг-бэнд'),
(1004, 'Органные вечера. Бах', DATE_FORMAT(NOW() + INTERVAL 1 MONTH, '%Y-%m-10 19:00:00'), 3, 'e1004.jpg',
 '<div class="sp">&nbsp;</div>Орган: Мария Смирнова<div class="photo"><img src="/images/events/p1004.jpg" alt="" /></div>', 'Мария Смирнова'),
(1005, 'Сказка о царе Салтане', DATE_FORMAT(NOW() + INTERVAL 1 MONTH, '%Y-%m-05 12:00:00'), 6, 'e1005.jpg',
 '<div class="sp">&nbsp;</div>Музыкальная сказка для детей<div class="photo"><img src="/images/events/p1005.jpg" alt="" /></div>', 'Для детей'),
(1006, 'Щелкунчик для детей', DATE_FORMAT(NOW() + INTERVAL 1 MONTH, '%Y-%m-15 12:00:00'), 6, 'e1006.jpg',
 '<div class="sp">&nbsp;</div>Балетная сказка<div class="video"><iframe src="https://rutube.ru/play/embed/v1006" width="560"></iframe></div>', 'Балет'),
(1007, 'Органная мозаика', DATE_FORMAT(NOW() + INTERVAL 1 MONTH, '%Y-%m-20 19:00:00'), 3, 'e1007.jpg',
 '<div class="sp">&nbsp;</div>Орган и труба', 'Орган и труба'),
(1008, 'Чайковский. Времена года', DATE_FORMAT(NOW() + INTERVAL 1 MONTH, '%Y-%m-25 19:00:00'), 6, 'e1008.jpg',
 '<div class="sp">&nbsp;</div>Фортепиано: Олег Волков', 'Олег Волков'),
(1009, 'Русские народные песни', DATE_FORMAT(NOW() + INTERVAL 2 MONTH, '%Y-%m-03 18:00:00'), 6, 'e1009.jpg',
 '<div class="sp">&nbsp;</div>Народный хор', 'Народный хор'),
(1010, 'Моцарт. Реквием', DATE_FORMAT(NOW() + INTERVAL 2 MONTH, '%Y-%m-12 19:00:00'), 3, 'e1010.jpg',
 '<div class="sp">&nbsp;</div>Камерный хор и оркестр', 'Камерный хор'),
(1011, 'Шостакович. Симфония №5', DATE_FORMAT(NOW() + INTERVAL 2 MONTH, '%Y-%m-20 19:00:00'), 6, 'e1011.jpg',
 '<div class="sp">&nbsp;</div>Симфонический оркестр', 'Симфонический оркестр'),
(1012, 'Вокальные вечера', DATE_FORMAT(NOW() + INTERVAL 2 MONTH, '%Y-%m-25 19:00:00'), 3, 'e1012.jpg',
 '<div class="sp">&nbsp;</div>Сопрано и фортепиано', 'Сопрано и фортепиано');

INSERT INTO event_categories (event_id, category_id) VALUES
(1000, 118), (1001, 118), (1011, 118), (1002, 119), (1003, 124), (1004, 125), (1007, 125),
(1005, 134), (1006, 127), (1008, 120), (1009, 130), (1010, 135), (1010, 123), (1012, 122);

INSERT INTO articles (id, category, title, alias, introtext, `fulltext`, location) VALUES
(1, 'detyam', 'Детям', 'detyam',
 '<p><a href="/afisha/detyam/1005-skazka-o-tsare-saltane.html">Сказка о царе Салтане</a></p><p><a href="/afisha/detyam/1006-shchelkunchik.html">Щелкунчик</a></p>', '', ''),
(2, 'abonement', 'Абонемент №1. Симфонические вечера', 'abonement-1', '<p>Четыре концерта симфонического оркестра</p>',
 '<p>Бетховен, Шостакович, Чайковский.<br />Начало в 19:00</p>', '<i>Концертный зал им. С. С. Прокофьева</i>'),
(3, 'abonement', 'Абонемент №2. Орган', 'abonement-2', '<p>Три органных вечера</p>',
 '<p>Бах и его современники</p>', '<i>Зал органной и камерной музыки «Родина»</i>'),
(4, 'izmen', 'Изменения в афише', 'izmeneniya',  '',
 '<div class="container-fluid"><div class="row-fluid"><div class="span2">20 декабря\r19:00</div><div class="span10">Вечер романса\rКонцерт переносится на 27 декабря</div></div><div class="row-fluid"><div class="span2">25 декабря</div><div class="span10">Замена солиста</div></div></div>', ''),
(5, 'modnaya', 'Модная классика. Вивальди', 'modnaya-klassika-9', '', '', ''),
(6, 'modnaya', 'Модная классика. Пьяццолла', 'modnaya-klassika-10', '', '', ''),
(7, 'modnaya', 'Модная классика. Гершвин', 'modnaya-klassika-11', '', '', '');

-- The sample user: anna@example.com, password concert2026.
INSERT INTO nq48v_users (name, email, password) VALUES
('Анна', 'anna@example.com', '$2y$10$R3as7WbrYeFD5LtsWMqng.2Njc1nkwpJQtmqgr2iMPKGEgS5WNGKG');
