-- The site's users table that EnterAccount reads: e-mail, name and the bcrypt hash of the password.
DROP TABLE IF EXISTS nq48v_users;
CREATE TABLE nq48v_users (
  id INT AUTO_INCREMENT PRIMARY KEY,
  name VARCHAR(400) NOT NULL,
  email VARCHAR(100) NOT NULL UNIQUE,
  password VARCHAR(100) NOT NULL
) DEFAULT CHARSET = utf8mb4;
