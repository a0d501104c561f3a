-- Live blocks: DEMO signs in ADMIN (every right), GUEST signs in GUEST (ACCESS only).
INSERT INTO ZZLIVE VALUES ('DEMO', 'ADMIN', 'en'), ('GUEST', 'GUEST', 'en');
INSERT INTO ZZDOCSRIGHT VALUES
	('UID02140A', 'ADMIN', 'ACCESS'), ('UID02140A', 'ADMIN', 'ADDNEW'), ('UID02140A', 'ADMIN', 'UPDATE'),
	('UID02140A', 'ADMIN', 'DELETE'), ('UID02140A', 'ADMIN', 'SECURITY_CODE'), ('UID02140A', 'GUEST', 'ACCESS');
INSERT INTO ZZDATAAUTH VALUES
	('ADMIN', 'PTERMTM', 'HQ', 'FIN', '', '', '', '', 50),
	('GUEST', 'PTERMTM', 'HQ', '', '', '', '', '', 10);
INSERT INTO ZZSETTING VALUES ('', 'ZZOrderByAsc', 'YES'), ('', 'ZZLOOKUP_ANY_COLUMN', 'YES');
INSERT INTO ZZDEFAULT VALUES ('UID02140A', 'PTERM_NAME01', 'Net 30 days');
INSERT INTO ZZCAPTION VALUES
	('UID02140A', 'UID02140A', 'Payment terms'),
	('UID02140A', 'lbl_UID02140A', 'Payment terms'),
	('UID02140A', 'lbl_ZZLOOKUP_ANY_COLUMN', 'Any column'),
	('UID02140A', 'lbl_PTERM_CODE', 'Term code'),
	('UID02140A', 'lbl_PTERM_NAME01', 'Term name'),
	('UID02140A', 'lbl_USECURITY_CODE1', 'Security code 1'),
	('UID02140A', 'lbl_USECURITY_CODE2', 'Security code 2'),
	('UID02140A', 'lbl_USECURITY_CODE3', 'Security code 3'),
	('UID02140A', 'lbl_USECURITY_CODE4', 'Security code 4'),
	('UID02140A', 'lbl_USECURITY_CODE5', 'Security code 5'),
	('UID02140A', 'lbl_USECURITY_CODE6', 'Security code 6'),
	('UID02140A', 'lbl_USECURITY_RIGHT', 'Security right'),
	('UID02140A', 'lbl_USTAGE_CODE', 'Stage'),
	('UID02140A', 'lbl_UZADD_DATE', 'Added on'),
	('UID02140A', 'lbl_UZADD_USER', 'Added by'),
	('UID02140A', 'lbl_UZCHG_DATE', 'Changed on'),
	('UID02140A', 'lbl_UZCHG_USER', 'Changed by'),
	('UID02140A', 'lbl_UXDIR_CODE', 'Folder'),
	('UID02140A', 'lbl_XUID_CODE', 'Screen'),
	('UID02140A', 'lbl_CDF_DISCOUNT', 'Early-payment discount');
INSERT INTO ZZCDF VALUES ('UID02140A', 'DISCOUNT', 'L', 'Discount', 'lbl_CDF_DISCOUNT', 1, 0, 'ADDNEW,UPDATE', 'YES', 104000);
INSERT INTO ZZBTNS VALUES
	('BASIC', 'TOOLBAR', 'FIRST', 'First', 'RETRIEVE;FIRST', 'VIEW', 'VIEW', '', 1),
	('BASIC', 'TOOLBAR', 'PREV', 'Prev', 'RETRIEVE;PREV', 'VIEW', 'VIEW', '', 2),
	('BASIC', 'TOOLBAR', 'NEXT', 'Next', 'RETRIEVE;NEXT', 'VIEW', 'VIEW', '', 3),
	('BASIC', 'TOOLBAR', 'LAST', 'Last', 'RETRIEVE;LAST', 'VIEW', 'VIEW', '', 4),
	('BASIC', 'TOOLBAR', 'NEW', 'New', 'DEFAULT', 'ADDNEW', 'VIEW', '', 5),
	('BASIC', 'TOOLBAR', 'EDIT', 'Edit', 'RETRIEVE', 'UPDATE', 'VIEW', 'Verified', 6),
	('BASIC', 'TOOLBAR', 'DELETE', 'Delete', 'DELETE', 'VIEW', 'VIEW', 'Verified', 7),
	('BASIC', 'TOOLBAR', 'SAVE_ADDNEW', 'Save', 'ADDNEW', 'VIEW', 'ADDNEW', '', 8),
	('BASIC', 'TOOLBAR', 'SAVE_UPDATE', 'Save', 'UPDATE', 'VIEW', 'UPDATE', '', 9),
	('BASIC', 'TOOLBAR', 'CANCEL', 'Cancel', 'RETRIEVE;CANCEL', 'VIEW', 'ADDNEW,UPDATE', '', 10);
INSERT INTO ZZSQL VALUES ('QID02140A', 1, 'PTERM_CODE', 'PTERMTM', 'PTERM_CODE'), ('QID02140A', 2, 'PTERM_NAME01', 'PTERMTM', 'PTERM_NAME01');
INSERT INTO PTERMTM (PTERM_CODE, PTERM_NAME01, ZADD_DATE, ZADD_USER, ZSECURITY_CODE1, ZSECURITY_RIGHT) VALUES
	('CIA', 'Cash in advance', '2026-01-05 09:00:00', 'ADMIN', 'HQ', 10),
	('COD', 'Cash on delivery', '2026-01-05 09:00:00', 'ADMIN', 'HQ', 10),
	('EOM', 'End of month', '2026-01-05 09:00:00', 'ADMIN', 'HQ', 10),
	('MFI', 'Month following invoice', '2026-01-05 09:00:00', 'ADMIN', 'HQ', 10),
	('N07', 'Net 7 days', '2026-01-05 09:00:00', 'ADMIN', 'HQ', 10),
	('N10', 'Net 10 days', '2026-01-05 09:00:00', 'ADMIN', 'HQ', 10),
	('N14', 'Net 14 days', '2026-01-05 09:00:00', 'ADMIN', 'HQ', 10),
	('N15', 'Net 15 days', '2026-01-05 09:00:00', 'ADMIN', 'HQ', 10),
	('N21', 'Net 21 days', '2026-01-05 09:00:00', 'ADMIN', 'HQ', 10),
	('N30', 'Net 30 days', '2026-01-05 09:00:00', 'ADMIN', 'HQ', 10),
	('N45', 'Net 45 days', '2026-01-05 09:00:00', 'ADMIN', 'HQ', 10),
	('N60', 'Net 60 days', '2026-01-05 09:00:00', 'ADMIN', 'HQ', 10),
	('N90', 'Net 90 days', '2026-01-05 09:00:00', 'ADMIN', 'HQ', 10),
	('P2N30', '2% 10 days, net 30', '2026-01-05 09:00:00', 'ADMIN', 'HQ', 10),
	('PIA', 'Payment in advance', '2026-01-05 09:00:00', 'ADMIN', 'HQ', 10),
	('PRE50', '50% upfront, rest on delivery', '2026-01-05 09:00:00', 'ADMIN', 'HQ', 10),
	('STG', 'Stage payments', '2026-01-05 09:00:00', 'ADMIN', 'HQ', 40),
	('ZBOARD', 'Board-approved terms', '2026-01-05 09:00:00', 'ADMIN', 'HQ', 90);
