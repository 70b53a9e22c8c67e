import os
import re
import sqlite3

import requests

URL = os.environ["URL"]
SITE = os.environ["SITE"]
NO_PICTURE = {"picture": ("", b"")}


def db(sql, *args):
    con = sqlite3.connect(SITE + "/App_Data/belsania.db")
    with con:
        rows = con.execute(sql, args).fetchall()
    con.close()
    return rows


def add_hotel(name, city):
    db("INSERT INTO Hotels (name, description, MaxPrice, city, address, phoneNumber, faxNo, adminRating, picturePath)"
       " VALUES (?, 'Quiet rooms', '40-90', ?, 'Main St 1', '111', '222', 4, 'hotel3.jpg')", name, city)
    return db("SELECT max(Id) FROM Hotels")[0][0]


def add_user(username, type="User", status="Active"):
    db("INSERT INTO Users (firstName, lastName, username, email, password, secQ, secA, profilePic, status, type, age)"
       " VALUES ('Ann', 'Lee', ?, ?, 'pw1', 'Pet?', 'Rex', 'profile.jpg', ?, ?, 30)", username, username + "@mail.test", status, type)
    return db("SELECT max(Id) FROM Users")[0][0]


def token(page):
    return re.search('__RequestVerificationToken" type="hidden" value="([^"]*)', page).group(1)


def login(username, password="pw1"):
    session = requests.Session()
    session.response = session.post(URL + "/Home/Login", data={"username": username, "password": password}, allow_redirects=False)
    return session
