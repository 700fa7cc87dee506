-- The first user that can sign in to the site: Administrator and Manager.
INSERT INTO Users (Name, UserName, Email, Enabled)
  SELECT :'admin', :'admin', '', true WHERE NOT EXISTS (SELECT 1 FROM Users WHERE UserName = :'admin');
INSERT INTO UserRoleAssignments (User_id, UserRole)
  SELECT u.Id, r.Role FROM Users u, (VALUES ('Administrator'), ('Manager')) AS r(Role)
  WHERE u.UserName = :'admin'
    AND NOT EXISTS (SELECT 1 FROM UserRoleAssignments a WHERE a.User_id = u.Id AND a.UserRole = r.Role);
