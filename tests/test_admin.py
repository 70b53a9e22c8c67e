import pytest
import requests
from conftest import NO_PICTURE, SITE, URL, add_hotel, add_user, db, login, token

HOTEL = {"name": "Pine Lodge", "description": "Forest rooms", "MaxPrice": "70-120", "city": "Mogilev", "address": "Wood St 3",
         "phoneNumber": "333", "faxNo": "444", "adminRating": "5"}


@pytest.fixture(scope="module")
def admin():
    add_user("boss", type="Admin")
    return login("boss")


def test_add_hotel_stores_it_with_its_picture_and_refuses_a_name_with_digits(admin):
    r = admin.post(URL + "/Admin/AddHotel", data=HOTEL, files={"picture": ("pine.jpg", b"jpeg")}, allow_redirects=False)
    assert r.headers["Location"] == "/Admin"
    assert db("SELECT city, adminRating, picturePath FROM Hotels WHERE name = 'Pine Lodge'") == [("Mogilev", 5, "pine.jpg")]
    assert open(SITE + "/Content/SiteImages/pine.jpg", "rb").read() == b"jpeg"
    page = admin.post(URL + "/Admin/AddHotel", data=dict(HOTEL, name="Hotel 42"), files=NO_PICTURE).text
    assert "Numbers and special characters are not allowed" in page
    assert db("SELECT * FROM Hotels WHERE name = 'Hotel 42'") == []


def test_edit_hotel_changes_it_and_keeps_its_picture(admin):
    hid = add_hotel("Old Mill", "Lida")
    db("UPDATE Hotels SET picturePath = 'mill.jpg' WHERE Id = ?", hid)
    page = admin.get(URL + "/Admin/EditHotel/%d" % hid).text
    assert 'value="Old Mill"' in page and 'value="mill.jpg"' in page
    admin.post(URL + "/Admin/EditHotel/%d" % hid, data=dict(HOTEL, Id=hid, name="New Mill", picturePath="mill.jpg"), files=NO_PICTURE)
    assert db("SELECT name, city, picturePath FROM Hotels WHERE Id = ?", hid) == [("New Mill", "Mogilev", "mill.jpg")]


def test_delete_hotel_removes_it(admin):
    hid = add_hotel("Gone Inn", "Lida")
    page = admin.get(URL + "/Admin/DeleteHotel/%d" % hid).text
    assert "Gone Inn" in page
    admin.post(URL + "/Admin/ConfirmDeleteHotel/%d" % hid, data={"__RequestVerificationToken": token(page)})
    assert db("SELECT * FROM Hotels WHERE Id = ?", hid) == []


def test_block_and_activate_a_user(admin):
    uid = add_user("kira")
    admin.get(URL + "/Admin/BlockUser/%d" % uid)
    assert db("SELECT status FROM Users WHERE Id = ?", uid) == [("Block",)]
    assert "User is Blocked" in login("kira").response.text
    page = admin.get(URL + "/Admin/ActiveUser/%d" % uid).text
    assert db("SELECT status FROM Users WHERE Id = ?", uid) == [("Active",)]
    assert "/Admin/BlockUser/%d" % uid in page


def test_delete_user_removes_them(admin):
    uid = add_user("zoya")
    page = admin.get(URL + "/Admin/DeleteUser/%d" % uid).text
    assert "zoya" in page
    admin.get(URL + "/Admin/ConfirmDeleteUser/%d" % uid)
    assert db("SELECT username FROM Users WHERE Id = ?", uid) == [("zoya",)]
    admin.post(URL + "/Admin/ConfirmDeleteUser/%d" % uid, data={"__RequestVerificationToken": token(page)})
    assert db("SELECT * FROM Users WHERE Id = ?", uid) == []


def test_get_users_answers_the_matching_users_only(admin):
    for name in ("xena", "xavier", "yuri"):
        add_user(name)

    def names(prefix):
        return {user["username"] for user in admin.get(URL + "/Admin/getUsers", params={"sea": prefix}).json()}
    assert names("xa") == {"xavier"}
    assert {"xena", "xavier", "yuri"} <= names("") and "boss" not in names("")


def test_admin_pages_send_anybody_else_to_the_home_page():
    add_user("plain")
    for session in (requests.Session(), login("plain")):
        assert session.get(URL + "/Admin/BlockUnBlockUser", allow_redirects=False).headers["Location"] == "/"
