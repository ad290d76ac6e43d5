-- Sample customizations for trying the customization manager on a company database made by
-- 002_FensanixSboLogexData/db/create.sh: users, user groups, a user query and customizations.
INSERT INTO OUSR (INTERNAL_K, USER_CODE) VALUES (1, 'manager'), (2, 'picker1');
INSERT INTO TORDENIA_USGR (InternalKey, Name) VALUES (1, 'Pickers'), (2, 'Supervisors');
INSERT INTO OUQR (IntrnalKey, QName, QString) VALUES (1, 'Stock of the item',
  'SELECT T0.ItemCode, T0.WhsCode, T0.OnHand FROM OITW T0 WHERE T0.ItemCode = $[$txtItem.0.0] AND T0.OnHand > 0 ORDER BY T0.WhsCode');
INSERT INTO TORDENIA_CUST (InternalKey, WorkflowId, WorkflowName, ScreenId, ControlId) VALUES
  (1, 'Picking|PickList', 'Pick list', NULL, NULL),
  (2, 'Picking|PickList', 'Pick list', 'ScanItem', NULL),
  (3, 'Picking|PickList', 'Pick list', 'ScanItem', 'OkButton'),
  (4, 'Picking|PickList', 'Pick list', 'ScanItem', 'txtItem'),
  (5, 'Receipt', 'Goods receipt', 'ScanOrder', NULL);
INSERT INTO TORDENIA_CUSI (CustomizationKey, Active, Visible, DefaultButtonId, Timeout, UserGroupId, UserId, UserQueryId, UserQueryEventType) VALUES
  (1, 'Y', 'Y', NULL, NULL, NULL, NULL, NULL, NULL),
  (2, 'Y', 'Y', 'OkButton', 30, 1, NULL, NULL, NULL),
  (3, 'N', 'N', NULL, NULL, NULL, 2, NULL, NULL),
  (4, 'Y', 'Y', NULL, NULL, 1, NULL, 1, 'Validate'),
  (5, 'Y', 'N', NULL, 60, 2, NULL, NULL, NULL),
  (5, 'N', 'Y', NULL, NULL, NULL, 1, NULL, NULL);
