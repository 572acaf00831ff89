CREATE TABLE IF NOT EXISTS transactions (
    ApplicationId uuid, NHOMTH int, NHOM int, MAKH text, MAHS text, MATB_SD text, PERIOD int, LES text,
    SOTB text, TENTB text, MAKT text, TENKH text, DIACHI text, MANHOM text, TENNHOM text, TENCS text,
    THANG timestamp, THANHTIEN numeric, VAT numeric, GIAMTRU numeric, HINHTHUC text, TYGIA numeric
);

CREATE TABLE IF NOT EXISTS transaction_summary (
    id uuid PRIMARY KEY,
    ApplicationId uuid, NHOMTH int, NHOM int, MAKH text, MAHS text, MATB_SD text, PERIOD int, LES text,
    SOTB text, TENTB text, MAKT text, TENKH text, DIACHI text, MANHOM text, TENNHOM text, TENCS text,
    THANG timestamp, SOCUOC int, THANHTIEN numeric, THANHTIENVND numeric, VAT numeric, GIAMTRU numeric,
    HINHTHUC text, TYGIA numeric
);
