-- The example's data: the lab.SONUC rows of sonuc.xml and the lab.LANGUAGE entries for its words.
DELETE FROM lab.SONUC WHERE PK_SONUC IN (1001, 1002);
INSERT INTO lab.SONUC (PK_SONUC) VALUES (1001), (1002);
DELETE FROM lab.LANGUAGE WHERE ADI IN ('Biyokimya', 'Glukoz', 'Üre', 'Uzman Doktor', 'Diploma No: 4711', 'Dahiliye', 'Kadın', 'SonuçRaporuBaşlık');
INSERT INTO lab.LANGUAGE (ADI, INGILIZCE) VALUES
    ('Biyokimya', 'Biochemistry'), ('Glukoz', 'Glucose'), ('Üre', 'Urea'),
    ('Uzman Doktor', 'Specialist Physician'), ('Diploma No: 4711', 'Diploma Number: 4711'),
    ('Dahiliye', 'Internal Medicine'), ('Kadın', 'Female'),
    ('SonuçRaporuBaşlık', 'Laboratory Result Report');
